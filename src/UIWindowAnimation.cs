/// <summary>
/// A popup layer that the player closes; its in and out animations come from its
/// AnimationConfig, as for every window.
/// </summary>
public class UIWindowAnimation : UIPopupWindow
{
	public virtual void Close()
	{
		Remove();
	}

	/// <summary>
	/// Whether the back key may close this layer.
	/// </summary>
	public virtual bool AllowBackKey()
	{
		return true;
	}
}
