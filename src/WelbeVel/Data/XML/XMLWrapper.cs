/*
 * Serializes objects to XML files and back with XmlSerializer, opening and closing the file on
 * each call; the generic Read casts whatever the Type-based Read returns.
 */
using System;
using System.IO;
using System.Xml.Serialization;
using WelbeVel.Data.Common;

namespace WelbeVel.Data.XML {

	/// <summary>
	/// Wrapper class for XML files, can only write and read datafiles.
	/// </summary>
	public class XMLWrapper : IWrapper {

		public XMLWrapper() {
		}

		public void Write<T>(string filePath, T objectToWrite, bool append = false) where T : new() {

			// Create replaces any existing file, while Append writes after its end as one more XML
			// document.
			using (Stream stream = File.Open(filePath, append ? FileMode.Append : FileMode.Create)) {
				new XmlSerializer(typeof(T)).Serialize(stream, objectToWrite);
			}
		}

		public T Read<T>(string filePath) where T : new() {

			return (T) Read(filePath, typeof(T));
		}

		public object Read(string filePath, Type type) {

			// FileMode.Open throws when the file does not exist.
			using (Stream stream = File.Open(filePath, FileMode.Open)) {
				return new XmlSerializer(type).Deserialize(stream);
			}
		}
	}
}
