/*
 * Declares the data layer's contracts. A wrapper reads and writes one file format, and a factory
 * picks it by DataType. A modifiable store forwards the same calls to a wrapper that it can
 * exchange. Contexts hold loose objects under an optional key, repositories hold typed entities by
 * key, and an asset database saves and refreshes assets.
 */
using System;

namespace WelbeVel.Data.Common {

    public enum DataType {
        XML,
        Binary
    }

    /// <summary>
    /// Reads and writes one data file format.
    /// </summary>
    public interface IWrapper {
        /// <summary>
        /// With append set, the object goes after the file's current content instead of replacing
        /// it, as XMLWrapper does with FileMode.Append.
        /// </summary>
        void Write<T>(string filePath, T objectToWrite, bool append = false) where T : new();
        T Read<T>(string filePath) where T : new();
        object Read(string filePath, Type type);
    }

    /// <summary>
    /// Checked reading and writing through an exchangeable wrapper.
    /// </summary>
    public interface IModifiable {
        void ChangeDataTypeWrapper(IWrapper wrapper);
        void Write<T>(string filePath, T objectToWrite, bool append = false) where T : new();
        T Read<T>(string filePath) where T : new();
        object Read(string filePath, Type type);
    }

    public interface IDataFactory {
        IWrapper GetWrapper(DataType dataType);
    }

    /// <summary>
    /// Store of objects, optionally by key.
    /// </summary>
    public interface IContext {
        void Add(object objectToAdd);
        void Add(string key, object objectToAdd);
        void Delete(object objectToDelete);
        void Delete(string key, object objectToDelete);
        void Delete(string key);
        void DeleteAll();
        object Get(string name);
        object[] GetAll();
    }

    public interface IRepository<TEntity, TKey> {
        void Add(TEntity entity);
        void Delete(TEntity entity);
        void DeleteAll();
        TEntity Get(TKey id);
        TEntity[] GetAll();
    }

    public interface IAssetDatabase {
        void SaveAssets();
        void Refresh();
    }
}
