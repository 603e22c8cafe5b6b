/*
 * Defines the progress messages an exchange can report: a base type carrying a
 * TDExchangeUpdateType tag, and one subclass per kind of update, such as a pause, numeric or text
 * sizes, info lines and a whole TDExchangeItem. Each subclass constructor sets Type to its own
 * tag, so a receiver can switch on Type and cast to the matching subclass to read its data. The
 * info updates that offer a constructor without Display leave Display false when that constructor
 * is used.
 */
using System;
using IOSystem;

namespace TDDrawUser
{
    public class TDExchangeUpdate
    {
        /// <summary>
        /// Every subclass constructor sets this tag. TDExchangeUpdateSize is the only one that
        /// chooses between two tags.
        /// </summary>
        public TDExchangeUpdateType Type { get; set; }

        /// <summary>
        /// Protected, so the base type cannot be created on its own and every instance comes from a
        /// subclass that has set Type.
        /// </summary>
        protected TDExchangeUpdate() { }
    }

    public class TDExchangeUpdatePause : TDExchangeUpdate
    {
        public bool Begin { get; set; }

        /// <summary>
        /// Every instance of this class carries the Pause tag, so Begin is the only value that
        /// differs between two pause updates.
        /// </summary>
        public TDExchangeUpdatePause(bool Begin)
        {
            this.Type = TDExchangeUpdateType.Pause;
            this.Begin = Begin;
        }
    }

    public class TDExchangeUpdateSize : TDExchangeUpdate
    {
        public long Size { get; set; }

        /// <summary>
        /// One class serves two tags. For example, UseMaxSize true with Size 1024 yields Type
        /// MaxSize, and false yields Type Size, so the receiver must read Type to know which of the
        /// two the number is.
        /// </summary>
        public TDExchangeUpdateSize(bool UseMaxSize, long Size)
        {
            this.Type = UseMaxSize ? TDExchangeUpdateType.MaxSize : TDExchangeUpdateType.Size;
            this.Size = Size;
        }
    }

    public class TDExchangeUpdateTextSize : TDExchangeUpdate
    {
        public bool Display { get; set; }
        public string Text { get; set; }

        public TDExchangeUpdateTextSize(bool Display, string Text)
        {
            this.Type = TDExchangeUpdateType.TextSize;
            this.Display = Display;
            this.Text = Text;
        }
    }

    /// <summary>
    /// Has the same fields as TDExchangeUpdateTextSize but is a separate class with its own tag,
    /// rather than one class with a flag as in TDExchangeUpdateSize.
    /// </summary>
    public class TDExchangeUpdateTextMaxSize : TDExchangeUpdate
    {
        public bool Display { get; set; }
        public string Text { get; set; }

        public TDExchangeUpdateTextMaxSize(bool Display, string Text)
        {
            this.Type = TDExchangeUpdateType.TextMaxSize;
            this.Display = Display;
            this.Text = Text;
        }
    }

    public class TDExchangeUpdateInfo : TDExchangeUpdate
    {
        public bool Display { get; set; }
        public IOSystemAction Action { get; set; }
        public string Info { get; set; }

        public TDExchangeUpdateInfo(IOSystemAction Action, string Info)
        {
            this.Type = TDExchangeUpdateType.Info;
            this.Action = Action;
            this.Info = Info;
        }

        public TDExchangeUpdateInfo(bool Display, IOSystemAction Action, string Info)
        {
            this.Type = TDExchangeUpdateType.Info;
            this.Display = Display;
            this.Action = Action;
            this.Info = Info;
        }
    }

    public class TDExchangeUpdateInfoSize : TDExchangeUpdate
    {
        public bool Display { get; set; }
        public IOSystemAction Action { get; set; }
        public string Info { get; set; }
        public long Size { get; set; }

        public TDExchangeUpdateInfoSize(IOSystemAction Action, string Info, long Size)
        {
            this.Type = TDExchangeUpdateType.InfoSize;
            this.Action = Action;
            this.Info = Info;
            this.Size = Size;
        }

        public TDExchangeUpdateInfoSize(bool Display, IOSystemAction Action, string Info, long Size)
        {
            this.Type = TDExchangeUpdateType.InfoSize;
            this.Display = Display;
            this.Action = Action;
            this.Info = Info;
            this.Size = Size;
        }
    }

    /// <summary>
    /// Matches TDExchangeUpdateInfoSize field for field. Only the InfoMaxSize tag differs, so the
    /// receiver must rely on Type to tell the two apart.
    /// </summary>
    public class TDExchangeUpdateInfoMaxSize : TDExchangeUpdate
    {
        public bool Display { get; set; }
        public IOSystemAction Action { get; set; }
        public string Info { get; set; }
        public long Size { get; set; }

        public TDExchangeUpdateInfoMaxSize(IOSystemAction Action, string Info, long Size)
        {
            this.Type = TDExchangeUpdateType.InfoMaxSize;
            this.Action = Action;
            this.Info = Info;
            this.Size = Size;
        }

        public TDExchangeUpdateInfoMaxSize(bool Display, IOSystemAction Action, string Info, long Size)
        {
            this.Type = TDExchangeUpdateType.InfoMaxSize;
            this.Display = Display;
            this.Action = Action;
            this.Info = Info;
            this.Size = Size;
        }
    }

    /// <summary>
    /// Unlike the other size updates, it carries both size values as strings, and it has no
    /// constructor that leaves out Display.
    /// </summary>
    public class TDExchangeUpdateInfoTextMaxSize : TDExchangeUpdate
    {
        public bool Display { get; set; }
        public IOSystemAction Action { get; set; }
        public string Info { get; set; }
        public string Size { get; set; }
        public string MaxSize { get; set; }

        public TDExchangeUpdateInfoTextMaxSize(bool Display, IOSystemAction Action, string Info, string Size, string MaxSize)
        {
            this.Type = TDExchangeUpdateType.InfoTextMaxSize;
            this.Display = Display;
            this.Action = Action;
            this.Info = Info;
            this.Size = Size;
            this.MaxSize = MaxSize;
        }
    }

    /// <summary>
    /// Wraps a single TDExchangeItem so that an item can be sent as an update tagged Item,
    /// alongside the progress updates.
    /// </summary>
    public class TDExchangeUpdateItem : TDExchangeUpdate
    {
        public TDExchangeItem Item { get; set; }

        public TDExchangeUpdateItem(TDExchangeItem Item)
        {
            this.Type = TDExchangeUpdateType.Item;
            this.Item = Item;
        }
    }
}
