/*
 * Pay, Init, RetryPay and RemoveRetry do nothing; OnShowTips alone acts, forwarding its string to
 * Main._IRna.
 */
using UnityEngine;


[System.Reflection.Obfuscation(Exclude = true)]
public class IAPApple : MonoBehaviour {

   public static void Pay(string productId)
   { }

   public static void Init()
   { }

   public static void RetryPay(bool bLogin)
   { }

   public static void RemoveRetry(string s)
   { }

    public void OnShowTips(string result)
    {
        Main._IRna(result);
    }
}
