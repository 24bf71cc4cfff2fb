/*
 * Checks arguments and forwards reads and writes to one IWrapper, which ChangeDataTypeWrapper can
 * swap at runtime to change the file format.
 */
using System;

namespace WelbeVel.Data.Common {
    public class DataModifiable : IModifiable {
        private IWrapper wrapper;

        public DataModifiable(IWrapper wrapper) {
            // Going through ChangeDataTypeWrapper means a null wrapper is rejected at construction
            // as well.
            ChangeDataTypeWrapper(wrapper);
        }

        public void ChangeDataTypeWrapper(IWrapper wrapper) {
            if (wrapper == null) {
                throw new ArgumentNullException("wrapper");
            }

            this.wrapper = wrapper;
        }

        public void Write<T>(string filePath, T objectToWrite, bool append = false) where T : new() {
            if (wrapper == null) {
                throw new NullReferenceException("readwrite");
            }

            // An empty path is rejected the same way as a null one, both with
            // ArgumentNullException.
            if (string.IsNullOrEmpty(filePath)) {
                throw new ArgumentNullException("filePath");
            }

            if (objectToWrite == null) {
                throw new ArgumentNullException("objectToWrite");
            }

            // append is passed through unchanged; the wrapper decides how it is used.
            wrapper.Write(filePath, objectToWrite, append);
        }

        public T Read<T>(string filePath) where T : new() {
            if (wrapper == null) {
                throw new NullReferenceException("readwrite");
            }

            if (string.IsNullOrEmpty(filePath)) {
                throw new ArgumentNullException("filePath");
            }

            return wrapper.Read<T>(filePath);
        }

        public object Read(string filePath, Type type) {
            if (wrapper == null) {
                throw new NullReferenceException("readwrite");
            }

            if (string.IsNullOrEmpty(filePath)) {
                throw new ArgumentNullException("filePath");
            }

            return wrapper.Read(filePath, type);
        }
    }

}
