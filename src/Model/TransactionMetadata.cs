using System;

#if !PocketPC && !Smartphone
namespace DorveRix.ZaldaTor.Model
{
	public class TransactionMetadata
	{
		internal TransactionMetadata Clone()
		{			
			TransactionMetadata cloned = (TransactionMetadata) this.MemberwiseClone();
			return cloned;
		}
		
		public string Id = null;
		public string Name = null;
		public bool Run = false;
		public DateTime? CreationDate = null;
		public DateTime? EditDate = null;
		public int StepCount = 0;
		public string Definition;

	}
}
#endif
