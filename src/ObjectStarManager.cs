	public class ObjectStarManager
	{
		private readonly gameManagerScript objectGame;
		private bool StarCountUpdatePending = true;

		public ObjectStarManager(gameManagerScript objectGame)
		{
			this.objectGame = objectGame;
		}

		/// <summary>
		/// Returns the count of Stars
		/// </summary>
		/// <returns></returns>
		public int getCountOfStars()
		{
			return objectGame.prefsManager.getStarsCount();
		}

		public void incrementStarsObtained(int pendingAddStars)
		{
			// Zero or negative amounts are ignored, so this never lowers the balance.
			if(pendingAddStars <= 0)
				return;

			int noOfStars = objectGame.prefsManager.getStarsCount();
			int newStarsCount = noOfStars + pendingAddStars; 

			objectGame.prefsManager.setNewStarCount(newStarsCount);
			objectGame.SendEvent(ObjectAnalyticsEventType.NUM_EARNED_STARS_STARS, "Stars", pendingAddStars.ToString());

		}

		/// <summary>
		/// It is all or nothing. If you don't have enough stars, you don't get the object
		/// </summary>
		/// <returns><c>true</c>, if new object was bought, <c>false</c> otherwise.</returns>
		/// <param name="price">Price.</param>
		public bool buyNewObject(int price)
		{
			// A zero or negative price is rejected, so buying can never add stars.
			if(price <= 0)
				return false;

			int noOfStars = objectGame.prefsManager.getStarsCount();

			// All or nothing: the balance is left untouched when it is short.
			if(price> noOfStars )
				return false;

			int newStarsCount = noOfStars - price; 

			objectGame.prefsManager.setNewStarCount(newStarsCount);
			// Only spending marks the display for refresh; earning stars does not set this flag.
			StarCountUpdatePending = true;

			return true;
		}

		public bool IsStarCountUpdatePending()
		{
			return StarCountUpdatePending;
		}

		public void setStarCountUpdatePendingFlag(bool flag)
		{
			StarCountUpdatePending = flag;
		}
	}
