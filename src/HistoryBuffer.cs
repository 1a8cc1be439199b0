/// <summary>
/// A ring buffer of the last capacity entries. Head(0) is the oldest entry, Tail(0) the newest
/// and Tail(-1) the one before it; adding to a full buffer drops the oldest.
/// </summary>
public class HistoryBuffer<T>
{
	private readonly T[] items;
	private int start;
	private int count;

	public HistoryBuffer(int capacity)
	{
		items = new T[capacity];
	}

	public int Count()
	{
		return count;
	}

	public void Add(T item)
	{
		if (count == items.Length)
		{
			items[start] = item;
			start = (start + 1) % items.Length;
			return;
		}
		items[(start + count) % items.Length] = item;
		count++;
	}

	/// <summary>
	/// Drops the oldest entry.
	/// </summary>
	public void Remove()
	{
		if (count == 0)
		{
			return;
		}
		items[start] = default(T);
		start = (start + 1) % items.Length;
		count--;
	}

	public void Clear()
	{
		for (int i = items.Length - 1; 0 <= i; --i)
		{
			items[i] = default(T);
		}
		start = 0;
		count = 0;
	}

	public T Head(int index)
	{
		return items[(start + index) % items.Length];
	}

	public void Head(T item, int index)
	{
		items[(start + index) % items.Length] = item;
	}

	public T Tail(int offset)
	{
		return Head(count - 1 + offset);
	}
}
