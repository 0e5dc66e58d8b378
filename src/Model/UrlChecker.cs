/*
 * Validates a URL by its protocol prefix only, returning either a success result or a failure that
 * carries the missing-protocol message key.
 */
using System;
using DorveRix.ZaldaTor.resources;
namespace DorveRix.ZaldaTor.Model
{
	/// <summary>
	/// Prüfung auf korrekte URL (Protokoll).
	/// </summary>
	public class UrlChecker : Checker<string>
    {
        public CheckResult Check(string url) {
            if (!IsProtocolOk(url)) {
                return new CheckResult(TextKeys.ERROR_MESSAGE_PROTOCOL_MISSING);
            }
            return new CheckResult();
        }

        public static bool IsProtocolOk(string url) {
            return url.StartsWith("http://") || url.StartsWith("https://") || url.StartsWith("file://");
        }
    }
}
