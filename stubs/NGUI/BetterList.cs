// Stand-in for NGUI: BetterList<T> (list with public buffer and size)
using System.Collections.Generic;

/// <summary>
/// Unlike NGUI's BetterList, this stub has no enumerator, Insert, Contains, Pop or ToArray; loop by
/// index up to size.
/// </summary>
public class BetterList<T>
{
    public T[] buffer;
    public int size = 0;

    public T this[int i] { get { return buffer[i]; } set { buffer[i] = value; } }

    public void Add(T item)
    {
        if (buffer == null || size == buffer.Length)
        {
            T[] newList = new T[buffer == null ? 32 : buffer.Length << 1];
            if (buffer != null && size > 0) buffer.CopyTo(newList, 0);
            buffer = newList;
        }
        buffer[size++] = item;
    }

    public bool Remove(T item)
    {
        if (buffer == null) return false;
        EqualityComparer<T> comp = EqualityComparer<T>.Default;
        for (int i = 0; i < size; ++i)
        {
            if (comp.Equals(buffer[i], item)) { RemoveAt(i); return true; }
        }
        return false;
    }

    public void RemoveAt(int index)
    {
        if (buffer == null || index < 0 || index >= size) return;
        --size;
        buffer[index] = default(T);
        for (int b = index; b < size; ++b) buffer[b] = buffer[b + 1];
        buffer[size] = default(T);
    }

    public void Clear() { size = 0; }
}
