// Stands in for NGUI's BetterList<T>: a growable array whose buffer and size the callers read directly.
using System;
using System.Collections.Generic;

public class BetterList<T>
{
	public T[] buffer;
	public int size;

	public T this[int i] { get => buffer[i]; set => buffer[i] = value; }

	public IEnumerator<T> GetEnumerator()
	{
		for (int i = 0; i < size; ++i) yield return buffer[i];
	}

	public void Add(T item)
	{
		if (buffer == null || size == buffer.Length) Array.Resize(ref buffer, size == 0 ? 32 : size * 2);
		buffer[size++] = item;
	}

	public void Clear() { size = 0; }

	public void Release() { size = 0; buffer = null; }

	public int IndexOf(T item) => buffer == null ? -1 : Array.IndexOf(buffer, item, 0, size);

	public bool Contains(T item) => IndexOf(item) >= 0;

	public bool Remove(T item)
	{
		int i = IndexOf(item);
		if (i < 0) return false;
		RemoveAt(i);
		return true;
	}

	public void RemoveAt(int index)
	{
		if (buffer == null || index < 0 || index >= size) return;
		--size;
		Array.Copy(buffer, index + 1, buffer, index, size - index);
		buffer[size] = default;
	}

	/// <summary>
	/// Returns a new array holding the first size items, while NGUI's ToArray trims its buffer and
	/// returns that same array.
	/// </summary>
	public T[] ToArray()
	{
		var a = new T[size];
		if (size > 0) Array.Copy(buffer, a, size);
		return a;
	}
}
