using log4net;
#if !PocketPC && !Smartphone
using System;

namespace DorveRix.ZaldaTor.Model
{
	public class IntegerChecker : Checker<string>
	{
		private static readonly ILog log = LogManager.GetLogger(typeof(IntegerChecker));

		private bool _allowEmptyInput;
		private int _minValue;
		private int _maxValue;

		public IntegerChecker(bool allowEmptyInput, int? minValue, int? maxValue = null)
		{
			_minValue = null != minValue ? minValue.Value : int.MinValue;
			_maxValue = null != maxValue ? maxValue.Value : int.MaxValue;
			_allowEmptyInput = allowEmptyInput;
		}		

		public CheckResult Check(string value)
		{
			//if empty input is allowed and the value is empty
			if(_allowEmptyInput)
			{
				if(null == value || value.Trim().Length == 0)
				{
					//no error
					return new CheckResult();
				}
			}
			// if empty input is not allowed, but the input is empty
			else
			{
				if(null == value || value.Trim().Length == 0)
				{
					return CheckResultFactory.CreateNotANumberCheckResult();
				}
			}

			int val;
			try
			{
				val = Int32.Parse(value);
			}
			catch(FormatException e)
			{
				return CheckResultFactory.CreateNotANumberCheckResult();
			}
			catch(OverflowException e)
			{
				return CheckResultFactory.CreateInputNumberTooBig();
			}

			if(val < _minValue)
			{
				return CheckResultFactory.CreateInputNumberMayNotBeSmaller(_minValue.ToString());
			}
			else if(val > _maxValue)
			{
				return CheckResultFactory.CreateInputNumberMayNotBeGreater(_maxValue.ToString());
			}
			else
			{
				return new CheckResult();
			}
		}
	}
}
#endif
