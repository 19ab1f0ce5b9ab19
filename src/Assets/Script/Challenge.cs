/*
 * Stores a challenge id and unlock value, and converts them to and from a SmartFoxServer object
 * under the keys "id" and "unlock".
 */
using Sfs2X.Entities.Data;
using UnityEngine;

[System.Serializable()]
public class Challenge
{
    public string id;
    public int unlock;

    public ISFSObject ToJsonObject()
    {
        ISFSObject obj = new SFSObject();
        obj.PutUtfString("id", id);
        obj.PutInt("unlock", unlock);
        return obj;
    }

    public void SetChallenge(ISFSObject obj)
    {
        id = obj.GetUtfString("id");
        unlock = obj.GetInt("unlock");
    }
}
