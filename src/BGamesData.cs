/*
 * Holds one process-wide set of point balances for the logged-in player: five dimensions plus a
 * combined total, along with the User record that LoginManager stores after a successful login.
 * loadPoints fills all six values at once. SetPoints writes one balance chosen by index, and the
 * Take methods subtract from one balance. Everything is static, so every caller shares the same
 * values until they are overwritten.
 */
using UnityEngine;

public static class BGamesData
{
    public static User bGamesUser;
    private static int socialPoints;
    private static int physicalPoints;
    private static int affectivePoints;
    private static int cognitivePoints;
    private static int linguisticPoints;
    /// <summary>
    /// Combined total. Only loadPoints recomputes it from the five dimensions; SetPoints with index
    /// 0 to 4 and the dimension Take methods leave it unchanged.
    /// </summary>
    private static int bGamesPoints;
    public static void SetBGPlayer(User user)
    {
        bGamesUser = user;
    }
    public static int GetSocialPoints()
    {
        return socialPoints;
    }
     public static int GetPhysicalPoints()
    {
        return physicalPoints;
    }
     public static int GetAffectivePoints()
    {
        return affectivePoints;
    }
     public static int GetCognitivePoints()
    {
        return cognitivePoints;
    }
     public static int GetLinguisticPoints()
    {
        return linguisticPoints;
    }
    public static int GetBGPoints()
    {
        return bGamesPoints;
    }
    /// <summary>
    /// Each Take method subtracts with no lower bound, so a balance of 1 minus 3 becomes -2, and
    /// the total is not adjusted.
    /// </summary>
    public static void TakeSocialPoints(int expendedPoints)
    {
        socialPoints -= expendedPoints;
    }
     public static void TakePhysicalPoints(int expendedPoints)
    {
        physicalPoints -=expendedPoints;
    }
     public static void TakeAffectivePoints(int expendedPoints)
    {
        affectivePoints -=expendedPoints;
    }
     public static void TakeCognitivePoints(int expendedPoints)
    {
        cognitivePoints -= expendedPoints;
    }
     public static void TakeLinguisticPoints(int expendedPoints)
    {
        linguisticPoints -= expendedPoints;
    }
    public static void TakeBGamesPoints(int expendedPoints)
    {
        bGamesPoints -= expendedPoints;
    }
    /// <summary>
    /// Overwrites all five dimensions and sets the total to their sum, so loadPoints(3, 2, 1, 0, 4)
    /// leaves bGamesPoints at 10.
    /// </summary>
    public static void loadPoints(int social, int physical, int affective, int cognitive, int linguistic)
    {
       socialPoints = social;
       physicalPoints = physical;
       affectivePoints = affective;
       cognitivePoints = cognitive;
       linguisticPoints = linguistic;
       bGamesPoints = social+physical+affective+cognitive+linguistic;
    }

    /// <summary>
    /// Index 0 to 5 picks social, physical, affective, cognitive, linguistic or the total. With
    /// firstLoad the balance is replaced; otherwise points are added, so affective 4 with
    /// SetPoints(3, 2, false) becomes 7. Any other index changes nothing.
    /// </summary>
    public static void SetPoints(int points, int attribute, bool firstLoad)
    {
        switch (attribute)
        {
            //Social Points
            case 0:
                if (firstLoad)
                {
                    socialPoints = points;
                }
                else
                {
                    socialPoints = socialPoints + points;
                }
                break;

            //Physical Points
            case 1:
                if (firstLoad)
                {
                    physicalPoints = points;
                }
                else
                {
                    physicalPoints = physicalPoints + points;
                }
                break;

            //Affective Points
            case 2:
                if (firstLoad)
                {
                    affectivePoints = points;
                }
                else
                {
                    affectivePoints = affectivePoints + points;
                }
                break;

            //Cognitive Points
            case 3:
                if (firstLoad)
                {
                    cognitivePoints = points;
                }
                else
                {
                    cognitivePoints = cognitivePoints + points;
                }
                break;

            //Linguistic Points
            case 4:
                if (firstLoad)
                {
                    linguisticPoints = points;
                }
                else
                {
                    linguisticPoints = linguisticPoints + points;
                }
                break;

            //BGames Points
            case 5:
                if (firstLoad)
                {
                    bGamesPoints = points;
                }
                else
                {
                    bGamesPoints = bGamesPoints + points;
                }
                break;
        }
    }

}
