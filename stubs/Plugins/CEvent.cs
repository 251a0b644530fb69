// Stand-in for Stan's Assets' UnionAssets.FLE.CEvent: what a listener receives, the sender and the data.
namespace UnionAssets.FLE
{
	public class CEvent
	{
		public object dispatcher;
		public object data;

		public CEvent(object dispatcher, object data)
		{
			this.dispatcher = dispatcher;
			this.data = data;
		}
	}
}
