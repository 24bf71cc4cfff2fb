/*
 * Abstract base for stores that add, delete and look up objects. Its virtual Add and Delete
 * overloads only check arguments for null and store nothing, so an overload a subclass leaves
 * alone accepts valid input and has no effect. AtlasInfoContext overrides only Add(object) and
 * Delete(object), and ImageIDContext only Add(key, object) and Delete(key).
 */
using System;

namespace WelbeVel.Data.Common {
    public abstract class Context : IContext {

        public virtual void Add(object objectToAdd) {
            if (objectToAdd == null) {
                throw new ArgumentNullException("objectToAdd");
            }
        }

        public virtual void Add(string key, object objectToAdd) {
            if (objectToAdd == null) {
                throw new ArgumentNullException("objectToAdd");
            }

            if (key == null) {
                throw new ArgumentNullException("ids");
            }
        }

        public virtual void Delete(object objectToDelete) {
            if (objectToDelete == null) {
                throw new ArgumentNullException("objectToDelete");
            }
        }

        public virtual void Delete(string key, object objectToDelete) {
            if (objectToDelete == null) {
                throw new ArgumentNullException("objectToAdd");
            }

            if (key == null) {
                throw new ArgumentNullException("ids");
            }
        }

        public virtual void Delete(string key) {
            if (key == null) {
                throw new ArgumentNullException("ids");
            }
        }

        public abstract void DeleteAll();
        public abstract object Get(string name);
        public abstract object[] GetAll();
    }
}
