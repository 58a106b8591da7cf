/*
 * Serializable player record filled by JsonUtility in LoginManager; its field names must match the
 * server's JSON keys.
 */
using UnityEngine;

[System.Serializable]
public class User
{
    public int id_players;
    public string name;
    public string email;
    public int age;
    public string external_type;
    public string external_id;
    public string desktop_key;
    public string created_at;
    public string updated_at;
}
