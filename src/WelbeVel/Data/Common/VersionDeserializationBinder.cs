using System;
using System.Runtime.Serialization;
using System.Reflection;

namespace WelbeVel.Data.Common {
	/// <summary>
	/// SerializationBinder to read binary datafiles: only the game's own types are read, and any
	/// other type stops the read (a null here would let the formatter bind the type itself).
	/// </summary>
	internal sealed class VersionDeserializationBinder : SerializationBinder {

		public override Type BindToType(string assemblyName, string typeName) {
			if (!string.IsNullOrEmpty(assemblyName) && !string.IsNullOrEmpty(typeName)) {

				Type typeToDeserialize = null;

				assemblyName = Assembly.GetExecutingAssembly().FullName;

				typeToDeserialize = Type.GetType(String.Format("{0}, {1}", typeName, assemblyName));

				if (typeToDeserialize != null) {
					return typeToDeserialize;
				}
			}

			throw new SerializationException("Type not allowed in a data file: " + typeName);
		}
	}
}
