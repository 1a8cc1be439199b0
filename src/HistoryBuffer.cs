using UnityEngine;
public class HistoryBuffer<T> {}
