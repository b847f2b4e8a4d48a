namespace AndroidBingo
{
  /// <summary>
  /// All fields are static, so every instance shares one session; the struct only groups them.
  /// </summary>
  public struct UserInfo
  {
    public static string Id;
    public static System.Net.Sockets.TcpClient Client;
    public static string ServerName = "cylaro";
    public static string ServerHost = "cylaro.example";
    /// <summary>
    /// Connection settings used with ServerHost for the game server.
    /// </summary>
    public static int Port = 19157;
    public static string LoginCode;

    /// <summary>
    /// 메인에서 출석 수령 받을 수 있는지
    /// </summary>
    public static bool AbleDailyBonus;

    /// <summary>
    /// 게스트인지
    /// </summary>
    public static bool AbleGuest;
  }
}
