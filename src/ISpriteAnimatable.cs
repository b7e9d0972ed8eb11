/// <summary>
/// Interface used by CSpriteAnim to access data contained
/// in a particular animatable type.
/// </summary>
public interface ISpriteAnimatable
{
    /// <summary>
    /// used by CSpriteAnim to step through an anim
    /// </summary>
    /// <param name="time">
    /// incoming delta time
    /// </param>
    /// <returns>
    /// true/false value whether we were able to apply time
    /// to the animation.
    /// </returns>
    bool StepAnim( float time );

	/// <summary>
	/// Links live on the animatable itself, so it can sit in only one list at a time.
	/// </summary>
	ISpriteAnimatable prev { get; set; }
	
	ISpriteAnimatable next { get; set; }
}
