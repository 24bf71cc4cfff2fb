using System.Xml.Serialization;
using WelbeVel.Data.Common;

namespace WelbeVel.Data.Common {
    /// <summary>
    /// Asset database stand-in that does nothing.
    /// </summary>
    public class DummyAssetDatabase : IAssetDatabase {

        public DummyAssetDatabase() {
        }

        public void SaveAssets() {
        }

        public void Refresh() {
        }
    }

}
