/*
 * Fetches a player's attribute points from a web service, parses them into bGPoints records and
 * shows them in a menu, and posts point-spending requests back. GetPlayerPoints is the main path:
 * it GETs the player's attributes, cuts the JSON array into single objects with regenJSON, parses
 * them with GetbPointsFromJSON into the shared static loadPoints, then passes the first five
 * values to BGamesWebAux and fills the menu texts. GetDimension, GetData and AllPoints read
 * loadPoints, so they only work after a load has finished. SpendPoints and
 * GetAllAttributesCategory wait on their requests frame by frame, giving up after waitTime
 * seconds.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Networking;
using UnityEngine.UI;

public class LoadBGInfo : MonoBehaviour
{
    /// <summary>
    /// Serializable so JsonUtility can fill it; the field names must match the keys of each JSON
    /// object, or those fields keep their defaults.
    /// </summary>
    [System.Serializable]
    public class bGPoints
    {
        public int id_attributes;
        public string name;
        public int data;
    }

    private static string playerAttributesEndpoint = "http://localhost:3001/player_all_attributes/";
    private static string AllAtributesEndpoint = "http://localhost:3001/attributes_all";
    private static string SpendAttributeEndpoint = "http://localhost:3002/spend_attribute/";
    /// <summary>
    /// Seconds that the polling loops in GetAllAttributesCategory and SpendPoints wait before
    /// leaving the loop.
    /// </summary>
    private static float waitTime = 5.0f;
    public GameObject pointShopMenu;
    /// <summary>
    /// Shared by all instances and null until GetbPointsFromJSON runs once; each load replaces the
    /// whole array.
    /// </summary>
    private static bGPoints[] loadPoints;

    public void LoadPoints()
    {
        StartCoroutine(GetPlayerPoints());
    }

    public void PostPoints(int id_attribute, int data)
    {
        StartCoroutine(SpendPoints(id_attribute, data));
    }

    static public IEnumerator GetAllAttributesCategory()
{
        //ready to show Atributes by category
     UnityWebRequest requestAllAttributes = UnityWebRequest.Get(AllAtributesEndpoint);
     UnityWebRequestAsyncOperation attHandler = requestAllAttributes.SendWebRequest(); // Inicia request

        float Atimer = 0f;

        // Adds each frame's deltaTime, so the limit is measured in game time; after the break the
        // result is checked even if the request is still running.
        while (!attHandler.isDone)
        {
            Atimer += Time.deltaTime;
            if (Atimer > waitTime)
            {
                break;
            }

        
            yield return null;
        }
        if (requestAllAttributes.result == UnityWebRequest.Result.Success)
        {
            Debug.Log(requestAllAttributes.downloadHandler.text);
            // Expects a body with at least one '[' and at least five objects in its array, because
            // entries 1 and 4 are read.
            string[] firstsplit = requestAllAttributes.downloadHandler.text.Split('[');
            Debug.Log("aux4: "+firstsplit[1]);
            string[] secondsplit = firstsplit[1].Split(']');
            
            string[] thirdsplit = secondsplit[0].Split('}');
            Debug.Log("aux6: "+ thirdsplit[0]);
            string[] correctJSON = regenJSON(thirdsplit);

            Debug.Log(correctJSON[0]);
            Debug.Log(correctJSON[4]);
            
        }
        else
        {
            Debug.Log("Can't connect to the server.");
        }

        yield return 0;
}
    public IEnumerator GetPlayerPoints()
    {

        //Measure time
        System.DateTime init = System.DateTime.UtcNow;
        Debug.Log(string.Format("Time Init Get Points: {0}",init));

        Debug.Log("entrando");
        //id_player
        int id_player = BGamesData.bGamesUser.id_players;
        
        // The menu must have a child named StatusMessage with a Text component, or this line
        // throws before any request is sent.
        Text status = pointShopMenu.transform.Find("StatusMessage").GetComponent<Text>();
        
        //Base on id_player, renders all his attributes in points
        using (UnityWebRequest requestAttributes = UnityWebRequest.Get(playerAttributesEndpoint + id_player))
        {

            yield return requestAttributes.SendWebRequest();

            //Debug Purpose
            Debug.Log("Result: "+ requestAttributes.result);
            Debug.Log("Error: "+ requestAttributes.error);
            Debug.Log("Response Code: "+ requestAttributes.responseCode);
            Debug.Log("Response Text: "+ requestAttributes.downloadHandler.text);
            
            // Only these two results count as failure; any other result goes to the parsing
            // branch.
            if (requestAttributes.result == UnityWebRequest.Result.ConnectionError || requestAttributes.result == UnityWebRequest.Result.ProtocolError)
            {
                Debug.Log("Can't connect to the server.");
                status.text = "Can't connect to the server.";
            }

            else
            {
                Debug.Log("Request succeeded.");
                Debug.Log(requestAttributes.downloadHandler.text);
                
                // Takes the text between the first '[' and the next ']', then splits it on '}' so
                // each piece is one object without its closing brace.
                string[] firstsplit = requestAttributes.downloadHandler.text.Split('[');
                Debug.Log("aux4: "+firstsplit[1]);
                string[] secondsplit = firstsplit[1].Split(']');
                Debug.Log("aux5: "+secondsplit[0]);
                string[] thirdsplit = secondsplit[0].Split('}');
                Debug.Log("aux6:"+thirdsplit[4]);
                
                string[] correctJSON = regenJSON(thirdsplit);

                Debug.Log(correctJSON[0]);
                Debug.Log(correctJSON[4]);

                // Replaces loadPoints with every parsed object, however many there are.
                GetbPointsFromJSON(correctJSON);
                Debug.Log("bPoint 2: "+loadPoints[2].data.ToString());

                // Uses entries 0 to 4 by position, so the service must return the attributes in
                // the order social, physical, affective, cognitive, linguistic, and at least five
                // of them.
                BGamesWebAux.loadPoints(loadPoints[0].data, loadPoints[1].data, loadPoints[2].data, loadPoints[3].data, loadPoints[4].data);
                int a = BGamesWebAux.GetWEB_SocialPoints();

                // Each label is found by its child name under PointViewer; renaming a child in the
                // scene breaks this lookup.
                GameObject pointViewer = pointShopMenu.transform.Find("PointViewer").gameObject;
                Text social = pointViewer.transform.Find("SocialText").GetComponent<Text>();
                social.text = "Social = " + BGamesWebAux.GetWEB_SocialPoints().ToString();
                Text physical = pointViewer.transform.Find("PhysicalText").GetComponent<Text>();
                physical.text = "Physical = " + BGamesWebAux.GetWEB_PhysicalPoints().ToString();
                Text affective = pointViewer.transform.Find("AffectiveText").GetComponent<Text>();
                affective.text = "Affective = " + BGamesWebAux.GetWEB_AffectivePoints().ToString();
                Text cognitive = pointViewer.transform.Find("CognitiveText").GetComponent<Text>();
                cognitive.text = "Cognitive = " + BGamesWebAux.GetWEB_CognitivePoints().ToString();
                Text linguistic= pointViewer.transform.Find("LinguisticText").GetComponent<Text>();
                linguistic.text = "Linguistic = " + BGamesWebAux.GetWEB_LinguisticPoints().ToString();

                status.text = "Points loaded successfully";
            }
            
                //Measure time
            System.DateTime finish = System.DateTime.UtcNow;
            Debug.Log(string.Format("Time Finish Get Points: {0}",finish));

            System.TimeSpan diference = finish - init;
            Debug.Log(string.Format("Time Diference Get Points: {0}",diference));
            yield return null;
        }
    }

    /// <summary>
    /// Rebuilds whole JSON objects from the pieces of a '}' split. For example, {"a":1},{"a":2}
    /// splits into {"a":1 then ,{"a":2 then an empty string, and the result is {"a":1} and {"a":2}.
    /// </summary>
    static public string[] regenJSON(string[] jsons)
    {
        int counter = 0;
        // The last piece is whatever follows the final '}', which is empty for a well-formed
        // array, so it is dropped.
        int length = jsons.Length-1;
        string[] returnJSON = new string[length];
        Debug.Log("lenght: "+ length.ToString());
        while(counter<length)
        {
            if(counter ==0)
            {
                jsons[counter] = jsons[counter] + "}";
                returnJSON[counter] = jsons[counter];
            }
            else
            {
                Debug.Log("json before remove: "+jsons[counter]);
                // Every piece after the first begins with the ',' that separated the objects, so
                // its first character is removed; the input array is changed in place.
                jsons[counter] = jsons[counter].Remove(0,1);
                Debug.Log("json after remove: "+jsons[counter]);
                jsons[counter] = jsons[counter] + "}";
                returnJSON[counter] = jsons[counter];
            } 
            Debug.Log("cont:"+counter.ToString()+" "+jsons[counter]);
            counter++;
        }    
        return returnJSON;     
    }

    static public void GetbPointsFromJSON(string[] points)
    {
        bGPoints[] gpoints = new bGPoints[points.Length];
        int contador = 0;
        int maximo = points.Length;
        while (contador < maximo)
         {
            // Each string must be one complete object; JsonUtility ignores keys that have no
            // matching field.
            bGPoints newbGPoint = JsonUtility.FromJson<bGPoints>(points[contador]);
            gpoints[contador] = newbGPoint;
            contador++;           
         } 
        loadPoints = gpoints;        
    }

    static public string GetDimension(int index)
    {
        return loadPoints[index].name;
    }
    static public int GetData(int index)
    {
        return loadPoints[index].data;
    }
    /// <summary>
    /// Sums data over every loaded entry, not only the five shown in the menu.
    /// </summary>
    static public int AllPoints()
    {
        int points = 0;
        foreach (bGPoints x in loadPoints) 
        {
            points += x.data;
        };
        return points;
    }

    /// <summary>
    /// Sends a form post and only logs the answer; loadPoints and the menu stay unchanged until
    /// GetPlayerPoints runs again.
    /// </summary>
    static public IEnumerator SpendPoints(int id_attribute, int data)
    {
        //Measure time
        System.DateTime init = System.DateTime.UtcNow;
        Debug.Log(string.Format("Time Init: {0}",init));

        int id_player = BGamesData.bGamesUser.id_players;
        int new_data = data;
        Debug.Log("New data: "+new_data.ToString());
        int id_attributes = id_attribute;
        
        // Sent as form fields, not as JSON; id_player is read from BGamesData when the coroutine
        // starts.
        WWWForm body = new WWWForm();
        body.AddField("id_player", id_player);
        body.AddField("new_data", new_data);
        body.AddField("id_attributes", id_attributes);

        
        UnityWebRequest requestSpend = UnityWebRequest.Post(SpendAttributeEndpoint, body);
        UnityWebRequestAsyncOperation spndHandler = requestSpend.SendWebRequest(); // Inicia request

        float Atimer = 0f;

        while (!spndHandler.isDone)
        {
            Atimer += Time.deltaTime;
            if (Atimer > waitTime)
            {
                break;
            }

        
            yield return null;
        }
        // Only Success logs the response and timing; a request cut off by the timeout leaves the
        // loop unfinished and lands in the failure branch.
        if (requestSpend.result == UnityWebRequest.Result.Success)
        {
            Debug.Log(requestSpend.downloadHandler.text);
            System.DateTime finish = System.DateTime.UtcNow;
            Debug.Log(string.Format("Time Finish: {0}",finish));

            System.TimeSpan diference = finish - init;
            Debug.Log(string.Format("Time Diference: {0}",diference));
        }
        else
        {
            Debug.Log("Can't connect to the server.");
        }

        yield return 0;
    }
}
