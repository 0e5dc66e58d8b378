using System;
namespace DorveRix.ZaldaTor.Model
{
	/// <summary>
	/// Prüfung auf korrekte URL (Protokoll).
	/// </summary>
	public class UrlChecker : Checker<string>
    {
        public CheckResult Check(string url) {
            if (!IsProtocolOk(url)) {
                return new CheckResult("errorMessage_protocolMissing");
            }
            return new CheckResult();
        }

        public static bool IsProtocolOk(string url) {
            return url.StartsWith("http://") || url.StartsWith("https://") || url.StartsWith("file://");
        }
    }
}
