using System;
using System.Runtime.Serialization;
using System.Reflection;

namespace WelbeVel.Data.Common {
	/// <summary>
	/// SerializationBinder to read binary datafiles.
	/// </summary>
	internal sealed class VersionDeserializationBinder : SerializationBinder {

		public override Type BindToType(string assemblyName, string typeName) {
			if (!string.IsNullOrEmpty(assemblyName) && !string.IsNullOrEmpty(typeName)) {

				Type typeToDeserialize = null;

				assemblyName = Assembly.GetExecutingAssembly().FullName;

				typeToDeserialize = Type.GetType(String.Format("{0}, {1}", typeName, assemblyName));

				return typeToDeserialize;
			}

			return null;
		}
	}
}
