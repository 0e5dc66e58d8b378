/*
 * Carries the outcome of a validation, either success or failure with a message key and optional
 * parameters for that message. The parameterless constructor yields success, and the string
 * constructors yield failure. The two-argument constructor chains to the one-argument one and then
 * adds the parameters. Equals and GetHashCode combine all three fields.
 */
using DorveRix.ZaldaTor.Utils;
namespace DorveRix.ZaldaTor.Model
{
	/// <summary>
	/// Invariant: CheckWasOk (bool) == ErrorMessageKey (string) == null
	/// </summary>
	public class CheckResult
    {
        private bool _checkWasOk;
        private string _errorMessageKey;
        private string[] _errorMessageParams;

        public bool CheckWasOk {
            get { return _checkWasOk; }
            set { _checkWasOk = value; }
        }

        public string ErrorMessageKey {
            get { return _errorMessageKey; }
            set { _errorMessageKey = value; }
        }

        public string[] ErrorMessageParams {
            get { return _errorMessageParams; }
            set { _errorMessageParams = value; }
        }

        public CheckResult() {
            _checkWasOk = true;
            _errorMessageKey = null;
        }

        /// <summary>
        /// The result is a failure even when the key is null, because the flag comes from the
        /// constructor chosen and not from the key.
        /// </summary>
        public CheckResult(string errorMessageKey) {
            _checkWasOk = false;
            _errorMessageKey = errorMessageKey;
            _errorMessageParams = null;
        }

        public CheckResult(string errorMessageKey, string[] errorMessageParams) : this(errorMessageKey) {
            _errorMessageParams = errorMessageParams;
        }

        public override int GetHashCode() {
            // The hash is computed as ((ok * 13 + keyHash) * 13) + paramsHash, with 0 for a null
            // key or array; the array term uses the array's own reference-based GetHashCode.
            return ((_checkWasOk.GetHashCode() * 13 + (_errorMessageKey == null ? 0 : _errorMessageKey.GetHashCode())) * 13) + (_errorMessageParams == null ? 0 : _errorMessageParams.GetHashCode());
        }

        public override bool Equals(object obj) {
            if (obj == null) {
                return false;
            }
            if (!(obj is CheckResult)) {
                return false;
            }
            CheckResult other = (CheckResult)obj;
            // Two results are equal only if the flag, the key and the parameter array all match
            // according to the helper.
            return _checkWasOk == other._checkWasOk && GeneralUtil.EqualsAllowingNull(_errorMessageKey, other._errorMessageKey) && GeneralUtil.EqualsAllowingNull(_errorMessageParams, other._errorMessageParams);
        }
    }
}
