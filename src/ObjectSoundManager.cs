/*
 * Plays UI and per-element sound effects through the AudioSource on the same GameObject, following
 * the sound-effects preference stored in objectGame.prefsManager. Start copies the shared
 * gameManagerScript.objectGame reference, which readSoundPrefIfNeeded and playElementNameSound
 * dereference, so those paths need Start to have run first. The preference is read lazily and
 * cached in isSoundPrefRead and isSoundEnabled. Fixed clips go through playSound, element ids are
 * mapped to clip arrays for a random pick, and spoken element names are loaded from Resources by
 * language code.
 */
using System;
using UnityEngine;

	public class ObjectSoundManager : MonoBehaviour
	{
		private gameManagerScript objectGame;
		public AudioClip soundClickButton;
		public AudioClip soundClickIcon;
		public AudioClip soundWinGame;
		public AudioClip soundClickWrongIcon;
		public AudioClip[] soundChicken;
		public AudioClip[] soundCat;
		public AudioClip[] soundCow;
		public AudioClip[] soundDog;
		public AudioClip[] soundElephant;
		public AudioClip[] soundLion;
		public AudioClip[] soundFrog;
		public AudioClip[] soundBike;
		public AudioClip[] soundHelicopter;
		public AudioClip[] soundKeyboard;
		public AudioClip[] soundPig;
		public AudioClip[] soundSax;
		public AudioClip[] soundTrumpet;
		public AudioClip[] soundBell;
		public AudioClip[] soundOwl;
		public AudioClip[] soundSheep;
		public AudioClip[] soundAlarm;
		public AudioClip[] soundAmbulance;
		public AudioClip[] soundXylophone;
		public AudioClip[] soundHarp;
		/// <summary>
		/// While isSoundPrefRead is false, the next play call reloads isSoundEnabled from prefs;
		/// the initial true value of isSoundEnabled only matters until that first read.
		/// </summary>
		public bool isSoundPrefRead;
		public bool isSoundEnabled = true;

		//Handles sound.

		private void Start()
		{
			objectGame = gameManagerScript.objectGame;
		}

		private void playSound(AudioClip soundClip)
		{
			// The preference is cached; setSoundEffectsOn clears isSoundPrefRead, so a change is
			// read again here.
			readSoundPrefIfNeeded();
			if(!isSoundEnabled)
			{
				return;
			}
			// Assigning clip and then calling Play replaces whatever this source was playing, so
			// only one of these sounds runs at a time.
			GetComponent<AudioSource>().clip = soundClip;
			GetComponent<AudioSource>().Play();
		}

		public void playButtonSound()
		{
			playSound(soundClickButton);

		}

		public void playClickIconSound()
		{
			playSound(soundClickIcon);
		}

		public void playWinGameSound()
		{
			playSound(soundWinGame);
		}

		public void playClickWrongIconSound()
		{
			playSound(soundClickWrongIcon);
		}

		internal void playObjectRandomSoundByElemId(int elemId)
		{
			readSoundPrefIfNeeded();
			if (!isSoundEnabled)
			{
				return;
			}
			AudioClip[] sounds = getSoundArrayByElementId(elemId);
			if (sounds == null || sounds.Length == 0)
			{
				return;
			}
			// The int overload excludes the upper bound, so a three-clip array yields index 0, 1
			// or 2.
			int index = UnityEngine.Random.Range(0, sounds.Length);
			// An unassigned slot in the Inspector array leaves the call silent instead of playing
			// an empty clip.
			if (sounds[index] == null)
			{
				return;
			}
			GetComponent<AudioSource>().clip = sounds[index];
			GetComponent<AudioSource>().Play();
		}

		private AudioClip[] getSoundArrayByElementId(int elemId)
		{
			// Ids with no entry here return null, which playObjectRandomSoundByElemId treats as
			// nothing to play.
			if(elemId == 37) return soundChicken;
			if(elemId == 13) return soundCat;
			if(elemId == 40) return soundCow;
			if(elemId == 1) return soundDog;
			if(elemId == 96) return soundElephant;
			if(elemId == 95) return soundLion;
			if(elemId == 24) return soundFrog;
			if(elemId == 2) return soundBike;
			if(elemId == 100) return soundHelicopter;
			if(elemId == 112) return soundKeyboard;
			if(elemId == 68) return soundPig;
			if(elemId == 111) return soundSax;
			if(elemId == 109) return soundTrumpet;
			if(elemId == 119) return soundBell;
			if(elemId == 131) return soundOwl;
			if(elemId == 133) return soundSheep;
			if(elemId == 171) return soundAlarm;
			if(elemId == 188) return soundAmbulance;
			if(elemId == 195) return soundXylophone;
			if(elemId == 196) return soundHarp;
			return null;
		}

		private void readSoundPrefIfNeeded()
		{
			if (isSoundPrefRead)
			{
				return;
			}
			isSoundEnabled = objectGame.prefsManager.isSoundEffectsOn();
			isSoundPrefRead = true;
		}

		public void playElementNameSound(int elemId, int elemCount)
		{
			readSoundPrefIfNeeded();

			if (objectGame.selectedLangType.voiceAvailable == false)
				return;
			// Counts outside 1 to 3 are rejected before any resource load is attempted.
			if (elemCount < 1 || elemCount > 3)
				return;

			try
			{
				// Example: elemId 7, elemCount 2 and langCode X build Sounds/X/elem007c2, because
				// ToString("000") zero-pads the id to three digits.
				String path = "Sounds/" + objectGame.selectedLangType.langCode + "/elem" + elemId.ToString("000") + "c" + elemCount;

				// The as cast yields null when the asset is missing or is not an AudioClip; any
				// exception thrown is reported under the same elem/count key and not rethrown.
				var audioClip = Resources.Load(path) as AudioClip;
				GetComponent<AudioSource>().PlayOneShot(audioClip);
			}
			catch(Exception e)
			{
				objectGame.ReportError("Load_elem" + elemId.ToString("000") + "c" + elemCount, e);
			}

		}
	}
