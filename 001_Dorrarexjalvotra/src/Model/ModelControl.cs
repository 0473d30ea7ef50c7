/*
 * Looks up model definitions in DataBase.xml by id. getCache returns the cached "items" element
 * for a key, loading and caching it from the file on a miss. getTVname returns that element's name
 * attribute, or the key itself when no element has that id.
 */
using System;

using System.Xml;
namespace Dorrarex.jalvotra.Model
{
   internal class ModelControl:IModelControl
    {
        private ModelCache Buffer = new ModelCache();
        private string path = string.Empty;
        public ModelControl(string filepath)
        {
            // filepath must end with a separator, because the file name is appended directly.
            path = filepath+"DataBase.xml";
        }
        private object setCache(string key)
        {
            object o = null;
            XmlDocument doc = new XmlDocument();
                doc.Load(path);
                XmlNode root = doc.SelectSingleNode("root");
                // Elements only: comments between the models are passed over.
                XmlNodeList roots = root.SelectNodes("*");
                foreach (XmlNode xn in roots)
                {

                    XmlElement xe = (XmlElement)xn;
                    if (xe.Name == "items")
                    {
                        // The first items element whose id equals the key wins. No match returns
                        // null and caches nothing, so the file is read again on the next lookup
                        // for that key.
                        if (xe.GetAttribute("id") == key)
                        {
                            o = xe;
                            Buffer[key] = o;
                            break;
                            
                        }

                    }


                }
                return o;
                            }
        public string getTVname(string key)
        {
            object o = getCache(key);
            XmlElement xe = (XmlElement)o;
            if (o == null)
            {
                return key;
            }
            else
            {
                return xe.GetAttribute("name");
            }
            
        }
        /// <summary>
        /// 获取缓存值，如果值为空则先加载缓存
        /// </summary>
        /// <param name="key">键</param>
        /// <returns>值</returns>
        public object getCache(string key)
        {

            object o = Buffer[key];
            if (o == null)
            {
                // Uses the loaded element itself: the cache holds it only weakly.
                o = setCache(key);
            }
            return o;
        }
    }
}
