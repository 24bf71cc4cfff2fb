using WelbeVel.Data.Binary;
using WelbeVel.Data.XML;

namespace WelbeVel.Data.Common {

	/// <summary>
	/// Factory to create wrappers for reading and writing data. The supported formats are, XML, Binary.
	/// </summary>
	public class DataFactory : IDataFactory {

		private readonly NullWrapper nullWrapper;

		private readonly XMLWrapper xmlWrapper;

		private readonly BinaryWrapper binaryWrapper;

		public DataFactory() {
			nullWrapper = new NullWrapper();
			xmlWrapper = new XMLWrapper();
			binaryWrapper = new BinaryWrapper();
		}

		/// <summary>
		/// Returns the wrapper based on the format type.
		/// </summary>
		public virtual IWrapper GetWrapper(DataType dataType) {
			IWrapper wrapper = nullWrapper;

			switch (dataType) {
				case DataType.XML:
					wrapper = xmlWrapper;
					break;
				case DataType.Binary:
					wrapper = binaryWrapper;
					break;
			}

			return wrapper;
		}
	}
}
