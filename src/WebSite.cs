/*
 * Holds five public static web address strings, all set to the same value; none is readonly, so
 * each can be reassigned at run time.
 */
namespace AndroidBingo
{
    class WebSite
    {
         public static string HomePage = "http://games.example/";
        public static string ChargeUrl = "http://games.example/";
        public static string CouponUrl = "http://games.example/";
        public static string WithdrawalUrl= "http://games.example/";
        public static string AutoLoginUrl = "http://games.example/";
    }
}
