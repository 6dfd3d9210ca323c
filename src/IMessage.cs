/// <summary>
/// Two handlers every implementer supplies: one for s_message, one for s_net_message.
/// </summary>
public interface IMessage
{
	void message(s_message message);
	void net_message(s_net_message message);
}
