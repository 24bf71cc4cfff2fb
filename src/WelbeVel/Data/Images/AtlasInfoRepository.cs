/*
 * Typed front for an IContext holding atlas infos: each method checks its arguments and forwards
 * the call, and results are cast from object to IAtlasInfo.
 */
using WelbeVel.Data.Common;
using System;
using UnityEngine;

namespace WelbeVel.Data.Images {
    public class AtlasInfoRepository : IRepository<IAtlasInfo, string>, IAtlasInfoRepository {

        private IContext context;

        public AtlasInfoRepository(IContext atlasContext) {
            SetContext(atlasContext);
        }

        public void SetContext(IContext context) {
            if (context == null) {
                throw new NullReferenceException("context");
            }

            this.context = context;
        }

        public void Add(IAtlasInfo entity) {
            if (context == null) {
                throw new NullReferenceException("context");
            }

            if (entity == null) {
                throw new ArgumentNullException("entity");
            }

            context.Add(entity);
        }

        public void Delete(IAtlasInfo entity) {
            if (context == null) {
                throw new NullReferenceException("context");
            }

            if (entity == null) {
                throw new ArgumentNullException("entity");
            }

            context.Delete(entity);
        }

        public void DeleteAll() {
            if (context == null) {
                throw new NullReferenceException("context");
            }

            context.DeleteAll();
        }

        public IAtlasInfo Get(string id) {
            // Only the empty string is rejected here; a null id is passed on to the context.
            if (id == string.Empty) {
                throw new ArgumentNullException("name");
            }

            if (context == null) {
                throw new NullReferenceException("context");
            }

            // A context result that is not an IAtlasInfo becomes null instead of throwing.
            return context.Get(id) as IAtlasInfo;
        }

        public IAtlasInfo[] GetAll() {
            if (context == null) {
                throw new NullReferenceException("context");
            }

            // The cast works only if the context's array really is IAtlasInfo[], as
            // AtlasInfoContext's is; an ImageIDContext returns ISpriteLocation[], so this yields
            // null.
            return context.GetAll() as IAtlasInfo[];
        }
    }
}
