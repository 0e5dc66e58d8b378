#if !PocketPC && !Smartphone
using DorveRix.ZaldaTor.resources;
namespace DorveRix.ZaldaTor.Model
{
    class CheckResultFactory
    {
        public static CheckResult CreateNotANumberCheckResult()
        {
            return new CheckResult(TextKeys.ERROR_MESSAGE_INPUT_IS_NO_NUMBER);
        }

        public static CheckResult CreateInputNumberTooBig()
        {
            return new CheckResult(TextKeys.ERROR_MESSAGE_INPUT_NUMBER_TOO_BIG);
        }

        public static CheckResult CreateInputNumberMayNotBeSmaller(string minValue)
        {
            return new CheckResult(TextKeys.ERROR_MESSAGE_INPUT_MAY_NOT_BE_SMALLER, new string[]{minValue});
        }

        public static CheckResult CreateInputNumberMayNotBeGreater(string maxValue)
        {
            return new CheckResult(TextKeys.ERROR_MESSAGE_INPUT_MAY_NOT_BE_GREATER, new string[]{maxValue});
        }
    }
}
#endif
