/*
 * IWrapper whose every method throws NotImplementedException. DataFactory returns it for any
 * DataType other than XML and Binary, so an unsupported format fails on the first read or write
 * rather than at lookup.
 */
using System;
using WelbeVel.Data.Common;

namespace WelbeVel.Data.Common {

    public class NullWrapper : IWrapper {

        public NullWrapper() {
        }

        public void Write<T>(string filePath, T objectToWrite, bool append = false) where T : new() {
            throw new NotImplementedException("NullWrapper Write is not Implemented");
        }

        public T Read<T>(string filePath) where T : new() {
            throw new NotImplementedException("NullWrapper Read is not Implemented");
        }

        public object Read(string filePath, Type type) {
            throw new NotImplementedException("NullWrapper Read is not Implemented");
        }
    }

}
