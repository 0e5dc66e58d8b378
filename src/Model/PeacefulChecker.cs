namespace DorveRix.ZaldaTor.Model
{
	/// <summary>
	/// Keine Prüfungen werden gemacht. Rückgabe ist stets ein positives Ergebnis. 
	/// </summary>
	internal class PeacefulChecker<T> : Checker<T>
    {
        /// <summary>
        /// Ignores the value, even null, and returns a new success result.
        /// </summary>
        public CheckResult Check(T value) {
            return new CheckResult();
        }
    }
}
