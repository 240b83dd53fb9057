using System.Collections.Generic;

namespace ServiceUI.Services.Configuration {
    /// <summary>
    /// On-screen keyboard definition read from JSON, organized as levels that hold rows that hold
    /// keys.
    /// </summary>
    public class KeyboardLayout {
        public string Name { get; set; }
        public IList<string> BaseLayouts { get; set; } = new List<string>();
        public IList<KeyboardLevel> Levels { get; set; } = new List<KeyboardLevel>();
        
        public KeyboardLayout() { }
    }

    public class KeyboardLevel {
        /// <summary>
        /// The index is nullable, so an entry without one deserializes as null rather than 0.
        /// </summary>
        public int? LevelIndex { get; set; }

        public IList<KeyboardRow> Rows { get; set; } = new List<KeyboardRow>();

        public KeyboardLevel() {
        }
        
        /// <summary>
        /// Deep copy: rows and their items are cloned, so editing the copy leaves the source layout
        /// untouched.
        /// </summary>
        public KeyboardLevel(KeyboardLevel level) {
            this.LevelIndex = level.LevelIndex;

            foreach (var keyboardRow in level.Rows) {
                var row = new KeyboardRow(keyboardRow);
                Rows.Add(row);
            }
        }
    }

    public class KeyboardRow {
        public int? RowIndex { get; set; }
        public IList<KeyboardItem> Items { get; set; } = new List<KeyboardItem>();

        public KeyboardRow() {
        }

        public KeyboardRow(KeyboardRow row) {
            this.RowIndex = row.RowIndex;
            
            foreach (var keyboardItem in row.Items) {
                var item = new KeyboardItem(keyboardItem);
                Items.Add(item);
            }
        }
    }

    public class KeyboardItem {
        
        /// <summary>
        /// Reserved Value strings, also collected in SPECIAL_ITEMS_VALUE so that a key can be
        /// tested against all of them at once.
        /// </summary>
        public const string UP_LEVEL = "UpLvl";
        public const string DOWN_LEVEL = "DwnLvl";
        public const string BACK = "Back";
        public const string EMPTY = "Empty";
        public const string HIDDEN = "Hidden";
        
        public static readonly IList<string> SPECIAL_ITEMS_VALUE = new List<string>()
        {
            UP_LEVEL,
            DOWN_LEVEL,
            BACK,
            EMPTY,
            HIDDEN
        };

        public int? ItemIndex { get; set; }
        /// <summary>
        /// Value and DisplayedHtmlString default to empty strings, never null.
        /// </summary>
        public string Value { get; set; } = "";
        public string DisplayedHtmlString { get; set; } = "";

        public KeyboardItem() { }

        public KeyboardItem(KeyboardItem item) {
            this.ItemIndex = item.ItemIndex;
            this.Value = item.Value;
            this.DisplayedHtmlString = item.DisplayedHtmlString;
        }
    }
}
