namespace Language_Const {
	// The names are stored in the "language" pref.
	public enum Language {
		/// <summary>
		/// Renaming a member changes the stored name, so saved prefs would stop matching.
		/// </summary>
		English,
		Thai,
		Myanmar
	}
}
