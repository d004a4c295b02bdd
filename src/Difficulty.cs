/// <summary>
/// The three difficulty levels, as stored in ProfileData.difficulty (clamped to 0..2) and named by
/// Localizer.FormatDifficulty: easy, hard and insane. Hard is the middle one; there is no fourth
/// value, so Profile.DifficultyLevel refers to these.
/// </summary>
public static class Difficulty
{
	public const int Easy = 0;
	public const int Hard = 1;
	public const int Insane = 2;
}
