namespace gnog
{
	/// <summary>
	/// Outcome of the last cloud save; the backends have no cloud and answer Unknown.
	/// </summary>
	public enum CloudSaveResult
	{
		Unknown
	}
}
