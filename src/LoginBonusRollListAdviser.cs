/*
 * Sets up the login bonus scroll list. Awake takes its size from ed.getPvPTeamCount, and isInit is
 * reset each time the object is enabled.
 */
using UnityEngine;

// LoginBonus.
public class LoginBonusRollListAdviser : RollListAdviser 
{
  public float        rate = 0.0f;   //何項目で一周するか.
  public bool         isInit;        // 初期化処理を通したかどうか.
		
  public float defaultWidth { get; private set; }

  public override void Awake()
  {
    base.Awake();

    defaultWidth = this.scrollView.localPosition.x;

    rate = ed.getPvPTeamCount / itemSize;
    max = ed.getPvPTeamCount;

	}

		private void OnEnable() {
				// Each time the object is re-enabled, isInit is cleared so setup runs again.
				this.isInit = false;
		}

  #region  Update

  /// <summary>
  /// Update does nothing yet.
  /// </summary>
  public void Update()
  {


  }

  #endregion
}
