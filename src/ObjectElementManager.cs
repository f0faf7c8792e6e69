/*
 * Keeps an in-memory list of element and version entries with their availability. The list is
 * loaded once from the dynamic database through the database manager, and names come from the
 * static name list in the selected language. Lookups scan the list linearly, matching element id
 * and, where given, version id. Owning the show-all purchase makes both availability checks return
 * true. loadElementAvailabilityList must run before the other methods, since they dereference the
 * list.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class ObjectElementManager
{
    private readonly gameManagerScript objectGame;
    /// <summary>
    /// Stays null until loaded, and may hold several entries for one elementId, one per version.
    /// </summary>
    private List<ObjectMatchElement> elementList;
    private readonly System.Random rand = new System.Random();

    public ObjectElementManager(gameManagerScript objectGame)
    {
        this.objectGame = objectGame;
    }

    /// <summary>
    /// Later calls keep the cached list, so availability changes stored through other paths are not
    /// picked up.
    /// </summary>
    public void loadElementAvailabilityList()
    {
        if (elementList != null)
        {
            // Already loaded
            return;
        }

        elementList = objectGame.databaseManager.GetDynMatchElementsAvailability();
    }

    /// <summary>
    /// All versions of an element get the same name, because names are indexed by elementId alone.
    /// </summary>
    public void loadElementsNames()
    {
        List<string> namesList = objectGame.databaseManager.GetElementNameList();
        for (int i = 0; i < elementList.Count; i++)
        {
            // With 10 names, id 10 reads namesList[9]. Id 11 fails the 10 > 10 test and keeps its
            // current name.
            if (namesList.Count > 0
                && namesList.Count > (elementList[i].elementId - 1))
            {
                // Elements id starts in 1, so we need to have it beginning in zero
                elementList[i].name = namesList[(elementList[i].elementId - 1)];
            }
        }
    }

    /// <summary>
    /// True when any version of the element is available; other versions may still be locked.
    /// </summary>
    public bool isAvailableElement(int elementId)
    {
        if (ShowAllElementsAvaiable())
        {
            return true;
        }

        foreach (ObjectMatchElement objectMatchElement in elementList)
        {
            if (objectMatchElement.elementId != elementId)
            {
                continue;
            }
            if (!objectMatchElement.getAvailability())
            {
                continue;
            }
            return true;
        }

        return false;
    }

    /// <summary>
    /// The first entry matching both ids decides; if no entry matches, the result is false even for
    /// a known element.
    /// </summary>
    public bool isAvailableVersion(int elementId, int versionId)
    {
        if (ShowAllElementsAvaiable())
        {
            return true;
        }

        foreach (ObjectMatchElement objectMatchElement in elementList)
        {
            if (objectMatchElement.elementId != elementId)
            {
                continue;
            }
            if (objectMatchElement.versionId != versionId)
            {
                continue;
            }
            return objectMatchElement.getAvailability();
        }
        return false;
    }

    /// <summary>
    /// The name is returned whether or not the entry is available; an unknown pair yields an empty
    /// string.
    /// </summary>
    public string getElementName(int elementId, int versionId)
    {
        foreach (ObjectMatchElement objectMatchElement in elementList)
        {
            if (objectMatchElement.elementId != elementId)
            {
                continue;
            }
            if (objectMatchElement.versionId != versionId)
            {
                continue;
            }
            return objectMatchElement.name;
        }
        return string.Empty;
    }

    /// <summary>
    /// Each list entry is equally likely to be drawn, so an element with more version rows is
    /// picked more often. A draw is retried until isAvailableElement accepts its element id.
    /// </summary>
    public int getRandomAvailableElementId(System.Random random)
    {
        int randId = elementList[random.Next(0, elementList.Count)].elementId;
        while (!isAvailableElement(randId))
        {
            randId = elementList[random.Next(0, elementList.Count)].elementId;
        }
        return randId;
    }

    public int getElementCount()
    {
        return elementList.Count;
    }

    public ObjectMatchElement getMatchElement(int index)
    {
        return elementList[index];
    }

    /// <summary>
    /// The database is written first. If that fails, the in-memory entry stays locked, so memory
    /// and storage agree.
    /// </summary>
    public bool setElementAsAvailable(int elementId, int versionId)
    {
        foreach (ObjectMatchElement objectMatchElement in elementList)
        {
            if (objectMatchElement.elementId != elementId)
            {
                continue;
            }
            if (objectMatchElement.versionId != versionId)
            {
                continue;
            }
            // We found the icon
            // Set into database
            if (!objectGame.databaseManager.SetElementAsAvailable(elementId, versionId))
            {
                return false;
            }
            objectMatchElement.setAsAvailable();
            return true;
        }
        return false;
    }

    /// <summary>
    /// Delegates the purchase check to the game manager on every call, so nothing is cached here.
    /// </summary>
    public bool ShowAllElementsAvaiable()
    {
        return objectGame.OwnIapItem(ObjectIapUnlockableFeatureType.SHOW_ALL_ELEMENTS);
    }
}
