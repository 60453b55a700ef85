// The backends name this interface both plainly and as gnog.ISaveSystemImpl; the alias makes the
// plain name mean the one interface below, so every backend fits SaveGameSystem's field.
global using ISaveSystemImpl = gnog.ISaveSystemImpl;

namespace gnog
{
	/// <summary>
	/// One platform's storage behind SaveGameSystem: keyed flags, numbers and strings, the wipe of
	/// the progress keys, and the cloud save where the platform has one.
	/// </summary>
	public interface ISaveSystemImpl
	{
		void Initialise();
		bool SaveSystemInitialised();
		bool HasData(string key);
		void DeleteKey(string key);

		bool GetBool(string key);
		void SetBool(string key, bool val);
		float GetFloat(string key);
		void SetFloat(string key, float val);
		int GetInt(string key);
		void SetInt(string key, int val);
		string GetString(string key);
		void SetString(string key, string val);

		void AttemptCloudSave();
		CloudSaveResult CloudSaveResult();
		/// <summary>
		/// Deletes the progress and intro keys; the settings keys stay.
		/// </summary>
		void DeleteGameData();
		void Shutdown();
	}
}
