/*
 * Null-guarded helpers that create an object through a ref parameter only when it is null, or
 * dispose it and reset the reference.
 */
using UnityEngine;
using UnityEngine.UI;

namespace GogHelpers
{
  public static class Listener
  {
    public static void Create<T>(ref T listener) where T : new()
    {
      if (listener == null) listener = new T();
    }

    public static void Dispose<T>(ref T listener) where T : System.IDisposable
    {
      if (listener != null) listener.Dispose();
      listener = default(T);
    }
  }
}
