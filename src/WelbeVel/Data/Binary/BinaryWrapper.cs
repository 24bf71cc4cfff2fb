/*
 * Writes and reads objects as BinaryFormatter files, setting the MONO_REFLECTION_SERIALIZER
 * environment variable to "yes" before each formatter is made. Reads go through
 * VersionDeserializationBinder, which resolves each type name against the executing assembly and
 * throws for names it cannot find there.
 */
using System;
using System.Runtime.Serialization.Formatters.Binary;
using System.IO;
using WelbeVel.Data.Common;

namespace WelbeVel.Data.Binary {

	/// <summary>
	/// Wrapper class for Binary files, can only write and read datafiles.
	/// </summary>
	public class BinaryWrapper : IWrapper {

		public BinaryWrapper() {
		}

		public void Write<T>(string filePath, T objectToWrite, bool append = false) where T : new() {

			// Create replaces any existing file, and Append writes another serialized graph after
			// the existing bytes; each Read deserializes only the first graph from the start.
			using (Stream stream = File.Open(filePath, append ? FileMode.Append : FileMode.Create)) {

				SetEnvironmentVariables();

				BinaryFormatter binaryFormatter = new BinaryFormatter();
				binaryFormatter.Serialize(stream, objectToWrite);
			}
		}

		public T Read<T>(string filePath) where T : new() {

			SetEnvironmentVariables();

			using (Stream stream = File.Open(filePath, FileMode.Open, FileAccess.Read)) {
				BinaryFormatter binaryFormatter = new BinaryFormatter();

				binaryFormatter.Binder = new VersionDeserializationBinder();
				return (T) binaryFormatter.Deserialize(stream);
			}
		}

		public object Read(string filePath, Type type) {

			SetEnvironmentVariables();

			using (Stream stream = File.Open(filePath, FileMode.Open, FileAccess.Read)) {
				BinaryFormatter binaryFormatter = new BinaryFormatter();

				binaryFormatter.Binder = new VersionDeserializationBinder();
				return binaryFormatter.Deserialize(stream);
			}
		}

		private void SetEnvironmentVariables() {

			Environment.SetEnvironmentVariable("MONO_REFLECTION_SERIALIZER", "yes");
		}
	}
}
