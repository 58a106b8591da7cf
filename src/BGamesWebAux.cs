/*
 * Keeps a second static set of the five dimension balances and their total, separate from
 * BGamesData. PointShopMenu reads it to check whether a purchase is affordable and overwrites it
 * after each purchase. The setters replace a single balance without touching the total; only
 * loadPoints sets all five and recomputes the total as their sum.
 */
using UnityEngine;

public class BGamesWebAux
{
        /*BGames Points by dimension*/
    private static int WEB_socialPoints;
    private static int WEB_physicalPoints;
    private static int WEB_affectivePoints;
    private static int WEB_cognitivePoints;
    private static int WEB_linguisticPoints;
    private static int WEB_bGamesPoints;

    public static int GetWEB_SocialPoints()
    {
        return WEB_socialPoints;
    }
     public static int GetWEB_PhysicalPoints()
    {
        return WEB_physicalPoints;
    }
     public static int GetWEB_AffectivePoints()
    {
        return WEB_affectivePoints;
    }
     public static int GetWEB_CognitivePoints()
    {
        return WEB_cognitivePoints;
    }
     public static int GetWEB_LinguisticPoints()
    {
        return WEB_linguisticPoints;
    }
    public static int GetWEB_BGamesPoints()
    {
        return WEB_bGamesPoints;
    }
    /// <summary>
    /// Plain overwrite, negative values included; the shop computes the new balance itself before
    /// calling this.
    /// </summary>
    public static void SetWEB_socialpoints(int web_Social)
    {
        WEB_socialPoints = web_Social;
    }
     public static void SetWEB_physicalpoints(int web_Physical)
    {
        WEB_physicalPoints = web_Physical;
    }
     public static void SetWEB_Affectivepoints(int web_affective)
    {
        WEB_affectivePoints = web_affective;
    }
     public static void SetWEB_Cognitivepoints( int web_cognitive)
    {
        WEB_cognitivePoints = web_cognitive;
    }
     public static void SetWEB_Linguisticpoints(int web_linguistic)
    {
        WEB_linguisticPoints = web_linguistic;
    }
    public static void SetWEB_BGamespoints(int web_bgamespoints)
    {
        WEB_bGamesPoints = web_bgamespoints;
    }
    /// <summary>
    /// Example: loadPoints(2, 5, 0, 1, 3) stores those five values and 11 as the total, and later
    /// single-dimension setters leave that 11 as it was.
    /// </summary>
    public static void loadPoints(int social, int physical, int affective, int cognitive, int linguistic)
    {
       WEB_socialPoints = social;
       WEB_physicalPoints = physical;
       WEB_affectivePoints = affective;
       WEB_cognitivePoints = cognitive;
       WEB_linguisticPoints = linguistic;
       WEB_bGamesPoints = social+physical+affective+cognitive+linguistic;
    }
}
