/*
 * Indexes element sprites by id and version parsed from their names, serves lookups into that
 * index, and maps languages to flag sprites. InitializeMatchElementsSprites must run before
 * getRandomElementSprite or getElementSprite, because those index elementSprits directly and a
 * slot stays null until a sprite with that id is added.
 */
using System.Collections.Generic;
using UnityEngine;

	public class ObjectTextureManager : MonoBehaviour
	{
		private readonly gameManagerScript objectGame;

		public List<Sprite> elementSpriteList;
		private ObjectMatchElementTextures[] elementSprits = new ObjectMatchElementTextures[ObjectConfigConstants.NUMBER_OF_ELEMENTS];
		private bool Initialized = false;

		public Sprite EN_flag;
		public Sprite ES_flag;
		public Sprite PT_flag;
		public Sprite FR_flag;
		public Sprite DE_flag;

		public ObjectTextureManager(gameManagerScript objectGame)
		{
			this.objectGame = objectGame;
		}

		public void InitializeMatchElementsSprites()
		{
			if(Initialized == true)
			{
				return;
			}

			foreach (Sprite each_texture in elementSpriteList)
			{
				// Characters 4–6 give a 1-based element id and character 8 gives the version; for
				// example, '012' and '2' store the sprite in slot 11 as version 2. int.Parse
				// throws on non-digits, and an id of 0 or above NUMBER_OF_ELEMENTS falls outside
				// the array.
				int id = int.Parse(each_texture.name.Substring(4, 3));
				int vid = int.Parse(each_texture.name.Substring(8, 1));

				if(elementSprits == null)
				{
					elementSprits = new ObjectMatchElementTextures[ObjectConfigConstants.NUMBER_OF_ELEMENTS];
				}
				if(elementSprits[id - 1] == null)
				{
					elementSprits[id - 1] = new ObjectMatchElementTextures();
				}
				elementSprits[id - 1].AddNewTexture(each_texture);
			}

			// The Initialized flag turns later calls into no-ops, and the cleared list leaves the
			// sprites reachable only through elementSprits.
			Initialized = true;
			elementSpriteList.Clear();
		}

		public Sprite getRandomElementSprite(int elemId)
		{
			return elementSprits[elemId - 1].getRandomTexture(elemId);
		}

		public Sprite getElementSprite(int elemId, int versionId)
		{
			return elementSprits[elemId - 1].getTexture(versionId);
		}

		public Sprite getLangFlagSprite(ObjectLanguageType lang)
		{
			if (lang == ObjectLanguageType.EN)
				return EN_flag;
			
			if (lang == ObjectLanguageType.PT)
				return PT_flag;
			
			if (lang == ObjectLanguageType.DE)
				return DE_flag;
			
			if (lang == ObjectLanguageType.ES)
				return ES_flag;
			
			if (lang == ObjectLanguageType.FR)
				return FR_flag;
			
			// Any other language value falls back to the EN flag.
			return EN_flag;
		}
	}
