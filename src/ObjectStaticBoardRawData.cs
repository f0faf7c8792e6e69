/*
 * Static layout of one board at one difficulty: the target element ids and the placed world icons.
 * buildBoardRawFromDAOData parses these from fixed-width digit strings. Element ids the element
 * manager marks unavailable are replaced using a Random seeded with boardId, and each target
 * replacement is recorded so one matching world icon gets the same substitute. The other methods
 * query the layout: hit-testing a point, mapping between icon index and element id, and computing
 * the outer extents of all icons.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class ObjectStaticBoardRawData
{
    public readonly int boardId;
    public readonly ObjectDifficultyType diffType;
    public readonly List<int> targetElementsList = new List<int>();
    public readonly List<ObjectMatchIconRaw> worldElements = new List<ObjectMatchIconRaw>();
    /// <summary>
    /// One entry per replaced target; each entry is consumed at most once by
    /// getElementChangeIfNeeded.
    /// </summary>
    private readonly List<ObjectBoardElementChange> elementChanges = new List<ObjectBoardElementChange>();
    /// <summary>
    /// The board-seeded generator, shared by the target replacements and later world-icon rerolls,
    /// so the sequence repeats for a board while availability and call order stay the same.
    /// </summary>
    private System.Random random;

    /// <summary>
    /// Unseeded; used only to choose among duplicate icons in getWorldElementIndexByElementId.
    /// </summary>
    private readonly System.Random rand = new System.Random();

    public ObjectStaticBoardRawData(int boardId, ObjectDifficultyType diffType, System.Random random)
    {
        this.boardId = boardId;
        this.diffType = diffType;
        this.random = random;
    }

    public static ObjectStaticBoardRawData buildBoardRawFromDAOData(int boardId, ObjectDifficultyType diffType, string targetElemStr,
        string worldElemStr, string elemRotationStr, string elemSizeFactorStr, string elemXPosStr, string elemYPosStr, string elemFlipStr)
    {
        gameManagerScript gGame = gameManagerScript.objectGame;

        var random = new System.Random(boardId);//using this to always create the same random
        var newBoardRaw = new ObjectStaticBoardRawData(boardId, diffType, random);

        // Ids are 3-character fields, and integer division drops any trailing partial field, e.g.
        // a 7-character string yields 2 ids.
        int objCount = targetElemStr.Length/3;
        for (int i = 0; i < objCount; i++)
        {
            int currElemId = ObjectUtil.getIntFromString(targetElemStr, 3, i);
            if (!gGame.elementManager.isAvailableElement(currElemId))
            {
                int newAvailableId = gGame.elementManager.getRandomAvailableElementId(random);
                newBoardRaw.elementChanges.Add(new ObjectBoardElementChange(currElemId, newAvailableId));
                currElemId = newAvailableId;
            }
            newBoardRaw.targetElementsList.Add(currElemId);
        }

        // The count comes from worldElemStr alone. The other strings are read at the same position
        // with widths 3, 2, 3, 3 and 1, so each must hold at least that many fields.
        objCount = worldElemStr.Length/3;
        for (int i = 0; i < objCount; i++)
        {
            int objectId = ObjectUtil.getIntFromString(worldElemStr, 3, i);
            int objRot = ObjectUtil.getIntFromString(elemRotationStr, 3, i);
            // The 2-digit size field is an offset from 70 percent, e.g. 15 gives 85, which
            // ObjectMatchIconRaw turns into 0.85.
            int objSc = 70 + ObjectUtil.getIntFromString(elemSizeFactorStr, 2, i);
            int objX = ObjectUtil.getIntFromString(elemXPosStr, 3, i);
            int objY = ObjectUtil.getIntFromString(elemYPosStr, 3, i);
            bool objFlip = ObjectUtil.getIntFromString(elemFlipStr, 1, i) > 0;

            objectId = newBoardRaw.getElementChangeIfNeeded(objectId);

            // The loop position i becomes matchIconIndex, so icon indices are 0-based positions in
            // worldElemStr.
            var worldEl = new ObjectMatchIconRaw(boardId, diffType, i, objectId, objRot, objSc, objX, objY, objFlip);
            newBoardRaw.worldElements.Add(worldEl);
        }

        return newBoardRaw;
    }

    /// <summary>
    /// Returns the substitute of the first unused change whose old id matches, and marks it used.
    /// So if two targets with the same id were replaced, the first two matching world icons get the
    /// two substitutes in order. Otherwise an available id is returned unchanged, and an
    /// unavailable one is rerolled from the seeded generator without being recorded.
    /// </summary>
    private int getElementChangeIfNeeded(int elemId)
    {
        foreach (var elemChange in elementChanges)
        {
            if (elemChange.isUsedChange()) continue;
            if (elemChange.oldElementId != elemId) continue;

            elemChange.setAsUsed();
            return elemChange.newElementId;
        }

        gameManagerScript objectGame = gameManagerScript.objectGame;
        while (!objectGame.elementManager.isAvailableElement(elemId)) // new change needed
        {
            elemId = objectGame.elementManager.getRandomAvailableElementId(random);
        }

        return elemId;
    }

    /// <summary>
    /// Treats each icon as a square of side scaleFactor times WORLD_ELEMENT_BASE_SIZE centred on
    /// its position, with edges inclusive. For an icon at x 370 with half-side r, any xPos from
    /// 370-r to 370+r passes. Returns every overlapping icon in list order, or an empty list.
    /// </summary>
    public List<ObjectMatchIconRaw> getElementsListByPosition(float xPos, float yPos)
    {
        var result = new List<ObjectMatchIconRaw>();
        foreach (var objele in worldElements)
        {
            float objEleCollisionRadius = objele.scaleFactor*ObjectConfigConstants.WORLD_ELEMENT_BASE_SIZE/2f;
            if (objele.xPosition + objEleCollisionRadius < xPos) continue; //left collision off
            if (objele.xPosition - objEleCollisionRadius > xPos) continue; //right collision off
            if (objele.yPosition + objEleCollisionRadius < yPos) continue; //top collision off
            if (objele.yPosition - objEleCollisionRadius > yPos) continue; //botoom collision off

            result.Add(objele);
        }
        return result;
    }

    /// <summary>
    /// Returns -1 when no icon has that index.
    /// </summary>
    public int getElementIdByWorldElementIndex(int matchIconIndex)
    {
        foreach (var objele in worldElements)
        {
            if (objele.matchIconIndex == matchIconIndex)
            {
                return objele.elementId;
            }
        }

        return -1;
    }

    /// <summary>
    /// Chooses uniformly among all icons with that element id, so repeated calls may differ;
    /// returns -1 when none match.
    /// </summary>
    public int getWorldElementIndexByElementId(int elemId)
    {
        int resultItemIndex = -1;
        var possibilities = new List<int>();
        foreach (var objItem in worldElements)
        {
            if (objItem == null) continue;
            if (objItem.elementId != elemId) continue;

            possibilities.Add(objItem.matchIconIndex);
        }

        if (possibilities.Count > 0)
        {
            resultItemIndex = possibilities[rand.Next(possibilities.Count)];
        }
        return resultItemIndex;
    }
    
    /// <summary>
    /// Returns null, not an empty list, when no icon matches.
    /// </summary>
    public List<int> getAllWorldElementIndexByElementId(int elemId)
    {
        var possibilities = new List<int>();
        foreach (var objItem in worldElements)
        {
            if (objItem == null) continue;
            if (objItem.elementId != elemId) continue;

            possibilities.Add(objItem.matchIconIndex);
        }

        return possibilities.Count > 0 ? possibilities : null;
    }

    /// <summary>
    /// -1 marks "nothing found yet", so an empty board returns -1; the same holds for the other
    /// three extent methods.
    /// </summary>
    public float getMinXPos()
    {
        float minXFound = -1;
        foreach (var objele in worldElements)
        {
            float objEleCollisionRadius = objele.scaleFactor * ObjectConfigConstants.WORLD_ELEMENT_BASE_SIZE / 2f;
            float leftMostPoint = objele.xPosition - objEleCollisionRadius;
            if (minXFound == -1 || minXFound > leftMostPoint)
            {
                minXFound = leftMostPoint;
            }
        }
        return minXFound;
    }

    /// <summary>
    /// Same scan as getMinXPos along y, using each icon's lower edge.
    /// </summary>
    public float getMinYPos()
    {
        float minYFound = -1;
        foreach (var objele in worldElements)
        {
            float objEleCollisionRadius = objele.scaleFactor * ObjectConfigConstants.WORLD_ELEMENT_BASE_SIZE / 2f;
            float bottomMostPoint = objele.yPosition - objEleCollisionRadius;
            if (minYFound == -1 || minYFound > bottomMostPoint)
            {
                minYFound = bottomMostPoint;
            }
        }
        return minYFound;
    }

    /// <summary>
    /// Keeps the largest right edge, position plus half-side.
    /// </summary>
    public float getMaxXPos()
    {
        float maxXFound = -1;
        foreach (var objele in worldElements)
        {
            float objEleCollisionRadius = objele.scaleFactor * ObjectConfigConstants.WORLD_ELEMENT_BASE_SIZE / 2f;
            float rightMostPoint = objele.xPosition + objEleCollisionRadius;
            if (maxXFound == -1 || maxXFound < rightMostPoint)
            {
                maxXFound = rightMostPoint;
            }
        }
        return maxXFound;
    }

    /// <summary>
    /// Keeps the largest upper edge along y.
    /// </summary>
    public float getMaxYPos()
    {
        float maxYFound = -1;
        foreach (var objele in worldElements)
        {
            float objEleCollisionRadius = objele.scaleFactor * ObjectConfigConstants.WORLD_ELEMENT_BASE_SIZE / 2f;
            float topMostPoint = objele.yPosition + objEleCollisionRadius;
            if (maxYFound == -1 || maxYFound < topMostPoint)
            {
                maxYFound = topMostPoint;
            }
        }
        return maxYFound;
    }
}
