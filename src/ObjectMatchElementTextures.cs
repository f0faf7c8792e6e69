/*
 * Keeps the sprite versions for one element, where the list index serves as the version id, and
 * returns one by index or at random among versions the element manager reports as available.
 */
using System.Collections.Generic;
using UnityEngine;
using Random = System.Random;

public class ObjectMatchElementTextures
{
    private List<Sprite> elementTextures;
    
    private readonly Random rand = new Random();

    public ObjectMatchElementTextures(List<Sprite> elementTextures)
    {
        this.elementTextures = elementTextures;
    }

    public ObjectMatchElementTextures()
    {
        elementTextures = new List<Sprite>();
    }

    /// <summary>
    /// Draws uniform indices and redraws until the index passes isAvailableVersion, so at least one
    /// available version must exist for the call to return.
    /// </summary>
    public Sprite getRandomTexture(int elementId)
    {
        int randomIndex = rand.Next(0, elementTextures.Count);
        while (!gameManagerScript.objectGame.elementManager.isAvailableVersion(elementId, randomIndex))
        {
            randomIndex = rand.Next(0, elementTextures.Count);
        }
        return elementTextures[randomIndex];
    }

    /// <summary>
    /// versionId is used directly as the list index and must lie in 0 to Count-1.
    /// </summary>
    public Sprite getTexture(int versionId)
    {
        return elementTextures[versionId];
    }

    public void AddNewTexture(Sprite texture)
    {
        elementTextures.Add(texture);
    }

    public int GetElementVersionCount()
    {
        return elementTextures.Count;
    }
}
