#if !PocketPC && !Smartphone
namespace DorveRix.ZaldaTor.Model
{
    class CheckResultFactory
    {
        public static CheckResult CreateNotANumberCheckResult()
        {
            return new CheckResult("errorMessage_inputIsNoNumber");
        }

        public static CheckResult CreateInputNumberTooBig()
        {
            return new CheckResult("errorMessage_inputNumberTooBig");
        }

        public static CheckResult CreateInputNumberMayNotBeSmaller(string minValue)
        {
            return new CheckResult("errorMessage_inputMayNotBeSmaller", new string[]{minValue});
        }

        public static CheckResult CreateInputNumberMayNotBeGreater(string maxValue)
        {
            return new CheckResult("errorMessage_inputMayNotBeGreater", new string[]{maxValue});
        }
    }
}
#endif
