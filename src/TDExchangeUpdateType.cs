/*
 * Kinds of update reported during a file exchange, from pause through info sizes.
 */
using System.Drawing;

namespace TDDrawUser
{
	public enum TDExchangeUpdateType
	{
		Pause,
		Item,
		Size, MaxSize,
		TextSize, TextMaxSize,
		Info, InfoSize, InfoMaxSize, InfoTextMaxSize,
	}
}
