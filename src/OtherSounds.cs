/// <summary>
/// The interface sounds: 0 click, 1 purchase. Plays them as SoundManager does.
/// </summary>
public class OtherSounds : SoundManager {
}
