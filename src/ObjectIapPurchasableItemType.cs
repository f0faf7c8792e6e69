/// <summary>
/// Lists the purchasable in-app items as static instances. Each has a SKU-style name, a numeric
/// code, a store product id string and the array of features it unlocks. There are two items, each
/// unlocking a single feature, and the second has numeric code 0. The constructor takes the numeric
/// code before the product id, unlike the field order. fromName does an exact, case-sensitive match
/// over values and returns null otherwise. containsFeature scans containedFeatures by reference
/// equality.
/// </summary>
public class ObjectIapPurchasableItemType
{
    public readonly string name;
    public readonly ObjectIapUnlockableFeatureType[] containedFeatures;
    public readonly string appleProductId;
    public readonly int googleNumericCode;

    public static readonly ObjectIapPurchasableItemType object_remove_ads_v1 = new ObjectIapPurchasableItemType("object_remove_ads_v1", 28281, "com.vallatia.findobject.removeads",
        new[]{ObjectIapUnlockableFeatureType.REMOVE_ADS});

    public static readonly ObjectIapPurchasableItemType object_show_all_elements_v1 = new ObjectIapPurchasableItemType("object_show_all_elements_v1", 0, "com.vallatia.findobject.showallelements",
        new[]{ObjectIapUnlockableFeatureType.SHOW_ALL_ELEMENTS});

    public static readonly ObjectIapPurchasableItemType[] values = {object_remove_ads_v1, object_show_all_elements_v1};


    private ObjectIapPurchasableItemType(string name, int googleNumericCode, string appleProductId, ObjectIapUnlockableFeatureType[] containedFeatures)
    {
        this.name = name;
        this.googleNumericCode = googleNumericCode;
        this.appleProductId = appleProductId;
        this.containedFeatures = containedFeatures;
    }

    public static ObjectIapPurchasableItemType fromName(string iap_sku_name)
    {
        foreach (ObjectIapPurchasableItemType it in values)
        {
            if (it.name.Equals(iap_sku_name))
            {
                return it;
            }
        }
        return null;
    }

    public bool containsFeature(ObjectIapUnlockableFeatureType searchedFeatureType)
    {
        foreach (ObjectIapUnlockableFeatureType featType in containedFeatures)
        {
            if (featType == searchedFeatureType)
            {
                return true;
            }
        }
        return false;
    }
}
