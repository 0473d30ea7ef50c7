namespace Dorrarex.jalvotra.Model
{
    /// <summary>
    /// Looks up the models of DataBase.xml for Enginer.
    /// </summary>
    interface IModelControl
    {
        object getCache(string key);
        string getTVname(string key);
    }
}
