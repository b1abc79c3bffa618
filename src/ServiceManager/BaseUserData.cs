/*
 * Holds LocalIP, one shared DataField built with the key local_ip.
 */
namespace ServiceManager{
public class BaseUserData {
	public static readonly DataField LocalIP = new DataField("local_ip", string.Empty, false);
}
}
