using System;

namespace AndroidBingo.UI
{
  /// <summary>
  /// bool 값을 전달하기 위한 EventArgs
  /// </summary>
  class BooleanEventArgs : EventArgs
  {
    /// <summary>
    /// Carries the new on/off value, such as the full-screen state.
    /// </summary>
    public bool Flag
    {
      get;
      set;
    }
  }
}
