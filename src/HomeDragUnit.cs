/*
 * Lets an object be dragged freely and springs it back to a recorded home position on release.
 * Drag events move it by each delta, and drag end switches the phase to Drop. Update then lerps it
 * toward home until the squared distance is approximately zero, returning the phase to None.
 * Enabling the object snaps it straight back home.
 */
using UnityEngine;

public class HomeDragUnit : MonoBehaviour
{
	public enum Phase
	{
		None,
		Drag,
		Drop,
	}

	// ============================================================================
	// Variables
	// ============================================================================

	private Vector3 m_OriPosition;
	private Phase m_Phase;
	/// <summary>
	/// Fraction of the remaining distance closed each frame: 0.25 leaves 75% after one frame and
	/// about 56% after two.
	/// </summary>
	public float m_Spring = 0.25f;

	// ============================================================================
	// Unity events
	// ============================================================================

	private void Awake()
	{
		SetOriginalPosition();
	}

	/// <summary>
	/// Records the current local position as home; Awake calls it, and calling it again makes a
	/// later position the new home.
	/// </summary>
	public void SetOriginalPosition()
	{
		m_OriPosition = transform.localPosition;
	}

	private void Update()
	{
		if (!IsPhase(Phase.Drop))
		{
			return;
		}
		transform.localPosition = Vector3.Lerp(transform.localPosition, m_OriPosition, m_Spring);
		float mag = (m_OriPosition - transform.localPosition).sqrMagnitude;
		if (Mathf.Approximately(mag, 0f))
		{
			SetPhase( Phase.None );
		}
	}

	private void OnEnable()
	{
		Reset();
	}

	private void Reset()
	{
		ResetPhase();
		transform.localPosition = m_OriPosition;
	}

	private void OnDragStart()
	{
		SetPhase(Phase.Drag);
	}

	private void OnDrag(Vector2 delta)
	{
		transform.localPosition += new Vector3(delta.x, delta.y);
	}

	private void OnDragEnd()
	{
		SetPhase(Phase.Drop);
	}

	// ============================================================================
	// Internal/Private methods
	// ============================================================================

	private void ResetPhase()
	{
		m_Phase = Phase.None;
	}

	private void SetPhase(Phase phase)
	{
		m_Phase = phase;
	}

	private bool IsPhase(Phase phase)
	{
		return m_Phase == phase;
	}
}
