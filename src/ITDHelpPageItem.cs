/*
 * Page and player kinds for help pages, and the contract each help page item keeps: its size,
 * language variants keyed by a letter, a zoom factor and writing itself through an IOBinaryWriter
 * with a success result.
 */
using System;
using System.Collections.Generic;
using System.Drawing;

using IOSystem;

namespace TDDrawUser
{
	/// <summary>
	/// Stored in one byte; Empty is 0 and so the default of an unset value, as Sound is for the
	/// player kind.
	/// </summary>
	public enum TDHelpPageType : byte
	{
		Empty, Text, Image, Player
	}

	public enum TDHelpPlayerType : byte
	{
		Sound, SoundImage, Video, VideoAudio, Gif, PictureAnimation
	}

    public interface ITDHelpPageItem
    {
        TDHelpPageType Type { get; }
        bool UseLanguage { get; }
        bool UseFullscreen { get; }
        int ItemWidth { get; }
        int ItemHeight { get; }

        void Remove();

        void MakeLanguage(string Letter, Dictionary<string, bool> LanguageDictionary);

        void RemoveLanguage(string Letter);

        void UpdateLanguage(string Letter);

        void MakeMemoryItem(TDHelpMemory MemoryItem);

        void UpdateSize(int Width, int Height);

        void UpdateMain(TDHelpMain Main);

        void UpdateDocument(double ZoomFactor);

        bool Save(TDHelpMain Main, IOBinaryWriter Writer);
    }

}
