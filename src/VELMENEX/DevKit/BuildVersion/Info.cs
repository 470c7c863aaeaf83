/*
 * On start, logs a build report and then destroys its own GameObject. The build number comes from
 * a JSON text asset named BuildVersion in Resources; for example, {"build": 7} prints "Build = 7".
 * If the asset is missing or cannot be read, the exception is logged and the product name, package
 * identifier and version are still printed.
 */
using UnityEngine;

namespace VELMENEX.DevKit.BuildVersion
{
    public class Info : MonoBehaviour
    {
        public const string fileName = "BuildVersion";
        private void Start()
        {

            string msg = "****************BuildVersion****************\n";
            try
            {
                TextAsset textAsset = Resources.Load<TextAsset>(fileName);
                var value = Newtonsoft.Json.JsonConvert.DeserializeObject<Data>(textAsset.text);
                msg += "Build = " + value.build + "\n";
            }
            catch (System.Exception e)
            {
                Debug.LogException(e);
            }
            msg += "ProductName = " + Application.productName + "\n";
            msg += "PackageName = " + Application.identifier + "\n";
            msg += "VersionName = " + Application.version + "\n";
            msg += "********************************************";
            UnityEngine.Debug.Log(msg);
            Destroy(gameObject);
        }
    }
    public class Data
    {
        public int build;
    }
}
