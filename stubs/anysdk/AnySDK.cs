// Stand-in for the AnySDK platform plug-in (sign-in, payment, analytics). Sign-in answers at once with the account
// id from the setting `accountId`; payment always answers unpaid; analytics calls are accepted and dropped.
using System.Collections.Generic;
using UnityEngine;

namespace anysdk
{
    public class AnySDK
    {
        static readonly AnySDK instance = new AnySDK();
        public static AnySDK getInstance() { return instance; }
        public string getChannelId() { return "000000"; }
    }

    public class AnySDKUser
    {
        static readonly AnySDKUser instance = new AnySDKUser();
        /// <summary>The account the stand-in signs in with; the host sets it.</summary>
        public static string accountId = "10001";
        MonoBehaviour listener;
        string listenerFunction;

        public static AnySDKUser getInstance() { return instance; }
        public void setListener(MonoBehaviour gameObject, string functionName) { listener = gameObject; listenerFunction = functionName; }
        /// <summary>Answers the listener at once: code=0 and the account id.</summary>
        public void login() { listener.gameObject.SendMessage(listenerFunction, "code=0&msg=" + accountId); }
        public bool isFunctionSupported(string functionName) { return false; }
        public void callFuncWithParam(string functionName, params AnySDKParam[] param) { }
        public void callFuncWithParam(string functionName, List<AnySDKParam> param) { }
    }

    public class AnySDKIAP
    {
        static readonly AnySDKIAP instance = new AnySDKIAP();
        MonoBehaviour listener;
        string listenerFunction;

        public static AnySDKIAP getInstance() { return instance; }
        public void setListener(MonoBehaviour gameObject, string functionName) { listener = gameObject; listenerFunction = functionName; }
        /// <summary>Nothing is ever paid here: the listener hears code=1 (支付失败).</summary>
        public void payForProduct(Dictionary<string, string> info, string pluginId)
        {
            if (listener != null) listener.gameObject.SendMessage(listenerFunction, "code=1&msg=unpaid");
        }
    }

    public class AnySDKAnalytics
    {
        static readonly AnySDKAnalytics instance = new AnySDKAnalytics();
        public static AnySDKAnalytics getInstance() { return instance; }
        public void startSession() { }
        public void stopSession() { }
        public void setSessionContinueMillis(long millis) { }
        public void setCaptureUncaughtException(bool isEnabled) { }
        public void callFuncWithParam(string functionName, params AnySDKParam[] param) { }
    }

    public class AnySDKUtil
    {
        /// <summary>"a=1&amp;b=2" to a dictionary.</summary>
        public static Dictionary<string, string> stringToDictionary(string message)
        {
            Dictionary<string, string> result = new Dictionary<string, string>();
            foreach (string pair in message.Split('&'))
            {
                int eq = pair.IndexOf('=');
                if (eq > 0) result[pair.Substring(0, eq)] = pair.Substring(eq + 1);
            }
            return result;
        }
    }

    public class AnySDKParam
    {
        public AnySDKParam(string n) { }
        public AnySDKParam(Dictionary<string, string> n) { }
    }
}
