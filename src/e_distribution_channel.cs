/// <summary>
/// Channel chosen by name from the distribution_channel row of settings.
/// </summary>
public enum e_distribution_channel
{
	channel_default = 0,
	channel_android_universal,
}
