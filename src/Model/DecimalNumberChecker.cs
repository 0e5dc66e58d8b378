using log4net;
#if !PocketPC && !Smartphone
using System;

namespace DorveRix.ZaldaTor.Model
{
	public class DecimalNumberChecker : Checker<string>
	{
		private static readonly ILog log = LogManager.GetLogger(typeof(DecimalNumberChecker));

		private bool _allowEmptyInput;
		private double _minValue;
		private double _maxValue;

		public DecimalNumberChecker(bool allowEmptyInput, double? minValue, double? maxValue)
		{
			_minValue = minValue.HasValue ? minValue.Value : double.MinValue;
			_maxValue = maxValue.HasValue ? maxValue.Value : double.MaxValue;
			_allowEmptyInput = allowEmptyInput;
		}
			
		public CheckResult Check(string value)
		{
			//if empty input is allowed and the value is empty
			if(_allowEmptyInput)
			{
				if(null == value || value.Trim().Length == 0)
				{
					// no error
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

			double val;
			try
			{
				val = Double.Parse(value);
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
