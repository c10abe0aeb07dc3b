/*
 * Chooses the newspaper article to show for a given round and article slot from a preset asset.
 * The instance is loaded lazily from Resources and cached, and presetArticlePairs holds one pair
 * per round. GetArticle clamps the round to the presets and the slot to 1 or 2. It then returns
 * the fixed first entry, a random entry, or, for VAR_CHECK, an entry chosen by comparing current
 * DataController values with per-round thresholds. Any case not covered returns null.
 */
using UnityEngine;

public class NewspaperArticleController : MonoBehaviour
{
    private static NewspaperArticleController instance = null;
    /// <summary>
    /// Loads the controller from Resources on first access and caches it; if the load yields null,
    /// the next access tries again.
    /// </summary>
    public static NewspaperArticleController get
    {
        get
        {
            if(instance == null)
            {
                instance = Resources.Load("Pakistan/EditMode/NewspaperArticleController", typeof(NewspaperArticleController)) as NewspaperArticleController;
            }

            return instance;
        }
    }

    /// <summary>
    /// One pair per round, in round order. The VAR_CHECK branches below index article arrays up to
    /// a fixed entry, so each of those arrays must be at least that long.
    /// </summary>
    public ArticlePair[] presetArticlePairs = new ArticlePair[0];

    public NewspaperArticle GetArticle(int r, int articleNum)
    {
        // r is one-based and round is zero-based. Only the preset index is clamped, so VAR_CHECK
        // uses the unclamped round, and a round below 0 or above 13 falls through to null.
        int round = r - 1;

        ArticlePair preset = presetArticlePairs[Mathf.Clamp(round, 0, presetArticlePairs.Length - 1)];
        // An articleNum below 1 becomes 1 and any above 2 becomes 2.
        int number = Mathf.Clamp(articleNum, 1, 2);

        ArticleType type = (number == 1) ? preset.article1Type : preset.article2Type;

        if(type == ArticleType.FIXED)
        {
            // FIXED always uses the first entry, so that array needs at least one element.
            return (number == 1) ? preset.article1[0] : preset.article2[0];
        }
        else if(type == ArticleType.RANDOM)
        {
            // Picks uniformly from the slot's array, which needs at least one entry.
            return (number == 1) ? preset.article1[Random.Range(0, preset.article1.Length)] : preset.article2[Random.Range(0, preset.article2.Length)];
        }
        else if(type == ArticleType.VAR_CHECK)
        {
            // Rounds 0 to 5, 7 to 9 and 13 never check the slot number, so they return from
            // article2 whichever slot was asked for. Rounds 6 and 10 to 12 use article1 for slot 1
            // and article2 for slot 2.
            if(round == 0)
            {
                District kohistan = DataController.get.GetDistrict(DistrictID.KOHISTAN);
                int val = kohistan.floodRisk;
                
                // Example: a Kohistan flood risk of 20 is above 15 and at most 31, so the second
                // article is returned.
                if(val <= 15)
                {
                    return preset.article2[0];
                }
                else if(val <= 31)
                {
                    return preset.article2[1];
                }
                else
                {
                    return preset.article2[2];
                }
            }

            if(round == 1)
            {
                District swat = DataController.get.GetDistrict(DistrictID.SWAT);
                int val = swat.foodStorage;

                // This round has only two outcomes, so its article2 needs just two entries.
                if(val <= 10)
                {
                    return preset.article2[0];
                }
                else
                {
                    return preset.article2[1];
                }
            }

            if(round == 2)
            {
                int val = DataController.get.data.health;
                
                // Thresholds are inclusive upper bounds: health of 60 or below picks the first
                // article, 61 to 80 the second, and above 80 the third.
                if(val <= 60)
                {
                    return preset.article2[0];
                }
                else if(val <= 80)
                {
                    return preset.article2[1];
                }
                else
                {
                    return preset.article2[2];
                }
            }

            if(round == 3)
            {
                District larkana = DataController.get.GetDistrict(DistrictID.LARKANA);
                int val = larkana.floodRisk;
                
                // Same bands as round 0, except the middle band ends at 30 instead of 31.
                if(val <= 15)
                {
                    return preset.article2[0];
                }
                else if(val <= 30)
                {
                    return preset.article2[1];
                }
                else
                {
                    return preset.article2[2];
                }
            }

            if(round == 4)
            {
                // Sums refugees across every region. Example: 100000 in total is above 25000 and
                // at most 250000, so the second article is returned.
                int refugeeCount = 0;

                foreach(Region region in DataController.get.data.regions)
                {
                    refugeeCount += region.refugees;
                }
                
                if(refugeeCount <= 25000)
                {
                    return preset.article2[0];
                }
                else if(refugeeCount <= 250000)
                {
                    return preset.article2[1];
                }
                else
                {
                    return preset.article2[2];
                }
            }

            if(round == 5)
            {
                int val = DataController.get.data.deathToll;
                
                // A death toll of zero or less gives the first article, 1 to 25 the second, and
                // more than 25 the third.
                if(val <= 0)
                {
                    return preset.article2[0];
                }
                else if(val <= 25)
                {
                    return preset.article2[1];
                }
                else
                {
                    return preset.article2[2];
                }
            }

            if(round == 6)
            {
                if(number == 1)
                {
                    // Becomes true if any region has cholera; the first article covers that case
                    // and the second covers none.
                    bool hasChol = false;

                    foreach(Region region in DataController.get.data.regions)
                    {
                        if(region.cholera)
                        {
                            hasChol = true;
                        }
                    }

                    if(hasChol)
                    {
                        return preset.article1[0];
                    }
                    else
                    {
                        return preset.article1[1];
                    }
                }
                else
                {
                    int val = DataController.get.data.control;

                    if(val <= 60)
                    {
                        return preset.article2[0];
                    }
                    else if(val <= 75)
                    {
                        return preset.article2[1];
                    }
                    else
                    {
                        return preset.article2[2];
                    }
                }
            }

            if(round == 7)
            {
                int val = DataController.get.data.popularity;
                
                if(val <= 60)
                {
                    return preset.article2[0];
                }
                else if(val <= 80)
                {
                    return preset.article2[1];
                }
                else
                {
                    return preset.article2[2];
                }
            }

            if(round == 8)
            {
                // Totals rebels over all regions, which fall into bands of 0 to 2, 3 to 5, or 6
                // and up.
                int val = 0;

                foreach(Region region in DataController.get.data.regions)
                {
                    val += region.rebels;
                }

                if(val <= 2)
                {
                    return preset.article2[0];
                }
                else if(val <= 5)
                {
                    return preset.article2[1];
                }
                else
                {
                    return preset.article2[2];
                }
            }

            if(round == 9)
            {
                District muzaffarabad = DataController.get.GetDistrict(DistrictID.MUZA);
                int val = muzaffarabad.foodStorage;

                if(val <= 10)
                {
                    return preset.article2[0];
                }
                else if(val <= 50)
                {
                    return preset.article2[1];
                }
                else
                {
                    return preset.article2[2];
                }
            }

            if(round == 10)
            {
                if(number == 1)
                {
                    // Slot 1 in this round reads the relation value with India; slot 2 below
                    // reuses the round 4 refugee bands.
                    int val = DataController.get.GetForeignRelation(ForeignRelationID.INDIA).relation;

                    if(val <= 50)
                    {
                        return preset.article1[0];
                    }
                    else if(val <= 75)
                    {
                        return preset.article1[1];
                    }
                    else
                    {
                        return preset.article1[2];
                    }
                }
                else
                {
                    int val = 0;

                    foreach(Region region in DataController.get.data.regions)
                    {
                        val += region.refugees;
                    }

                    if(val <= 25000)
                    {
                        return preset.article2[0];
                    }
                    else if(val <= 250000)
                    {
                        return preset.article2[1];
                    }
                    else
                    {
                        return preset.article2[2];
                    }
                }
            }

            if(round == 11)
            {
                if(number == 1)
                {
                    // Same death-toll rule as round 5, except the middle band reaches 500.
                    int val = DataController.get.data.deathToll;

                    if(val <= 0)
                    {
                        return preset.article1[0];
                    }
                    else if(val <= 500)
                    {
                        return preset.article1[1];
                    }
                    else
                    {
                        return preset.article1[2];
                    }
                }
                else
                {
                    int val = DataController.get.GetForeignRelation(ForeignRelationID.USA).relation;

                    if(val <= 50)
                    {
                        return preset.article2[0];
                    }
                    else if(val <= 80)
                    {
                        return preset.article2[1];
                    }
                    else
                    {
                        return preset.article2[2];
                    }
                }
            }

            if(round == 12)
            {
                if(number == 1)
                {
                    int val = DataController.get.data.health;

                    if(val <= 60)
                    {
                        return preset.article1[0];
                    }
                    else if(val <= 80)
                    {
                        return preset.article1[1];
                    }
                    else
                    {
                        return preset.article1[2];
                    }
                }
                else
                {
                    int val = DataController.get.GetForeignRelation(ForeignRelationID.CHINA).relation;

                    if(val <= 50)
                    {
                        return preset.article2[0];
                    }
                    else if(val <= 80)
                    {
                        return preset.article2[1];
                    }
                    else
                    {
                        return preset.article2[2];
                    }
                }
            }

            if(round == 13)
            {
                int val = DataController.get.data.popularity;

                // The order is reversed here: popularity above 70 gives the first article, and 70
                // or below gives the second.
                if(val > 70)
                {
                    return preset.article2[0];
                }
                else
                {
                    return preset.article2[1];
                }
            }
        }

        // Reached for a type with no branch, or for a VAR_CHECK round that has no case.
        return null;
    }
}
