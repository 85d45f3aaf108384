/*
 * Wraps a right-click menu for marking and pasting a region, and records what the user chose so
 * the caller can act on it. Clicking Mark and Copy, Paste or Paste Transparent sets the current
 * mode, and the Paste Gravity submenu sets where a paste is anchored. Two hash tables keyed by
 * menu item let one handler per group turn the clicked item into its enum value. The constructor
 * builds the menus, which must exist before AllowPaste is set.
 */
using System;
using System.Windows.Forms;
using System.Collections;
using System.Drawing;

namespace BitmapFontEd
{
    public class CopyMenu
    {
        /// <summary>
        /// Valid modes
        /// </summary>
        public enum EMode
        {
            /// <summary>
            /// Starting mode. Only the Mode setter returns it here, so the caller must reset it
            /// after handling a choice.
            /// </summary>
            eNothing,
            eMark,
            ePaste,
            ePasteTransparent
        }
        
        public enum EGravity
        {
            eTopLeft,
            eTopRight,
            eBottomLeft,
            eBottomRight,
            eCentre
        }
        
        private EMode m_mode;
        private EGravity m_grav;
        /// <summary>
        /// Both tables are keyed by the MenuItem instance. An item added to the menus but not to
        /// its table looks up as null, and unboxing null to the enum throws.
        /// </summary>
        private Hashtable m_modeMap;
        private Hashtable m_gravMap;
        private ContextMenu m_menu;
        private MenuItem m_mark;
        private MenuItem m_paste;
        private MenuItem m_pasteTrans;
        private MenuItem m_gravSub;
        private MenuItem m_topLeft;
        private MenuItem m_topRight;
        private MenuItem m_bottomLeft;
        private MenuItem m_bottomRight;
        private MenuItem m_centre;
        
        /// <summary>
        /// Creates a copy menu
        /// </summary>
        public CopyMenu()
        {
            m_mode = EMode.eNothing;
            m_grav = EGravity.eTopLeft;
            CreateMenus();
        }
        
        /// <summary>
        /// Writes whether to allow the paste menu items
        /// </summary>
        public bool AllowPaste {
            // Write-only. It switches both paste items together and leaves Mark and Paste Gravity
            // enabled.
            set { m_paste.Enabled = value; m_pasteTrans.Enabled = value; }
        }
        
        /// <summary>
        /// Gets/sets the mode
        /// </summary>
        public EMode Mode {
            get { return m_mode; }
            set { m_mode = value; }
        }

        /// <summary>
        /// Read-only from outside. Only the gravity submenu's handler changes it.
        /// </summary>
        public EGravity Gravity {
            get { return m_grav; }
        }
        
        /// <summary>
        /// The point is in the client coordinates of control c, not screen coordinates.
        /// </summary>
        public void Show(Control c, int x, int y)
        {
            m_menu.Show(c, new Point(x, y));
        }

        private void CreateMenus()
        {
            // Zeroth, create the menu object
            m_menu = new ContextMenu();
            
            // First, create our menu items
            m_mark = new MenuItem("Mark and Copy", new EventHandler(OnMenu));
            m_paste = new MenuItem("Paste", new EventHandler(OnMenu));
            m_pasteTrans = new MenuItem("Paste Transparent", new EventHandler(OnMenu));
            m_gravSub = new MenuItem("Paste Gravity");
            m_topLeft = new MenuItem("Top Left", new EventHandler(OnGravity));
            m_topRight = new MenuItem("Top Right", new EventHandler(OnGravity));
            m_bottomLeft = new MenuItem("Bottom Left", new EventHandler(OnGravity));
            m_bottomRight = new MenuItem("Bottom Right", new EventHandler(OnGravity));
            m_centre = new MenuItem("Centre", new EventHandler(OnGravity));
            
            // Second, create the sub-menu
            m_gravSub.MenuItems.Add(m_topLeft);
            m_gravSub.MenuItems.Add(m_topRight);
            m_gravSub.MenuItems.Add(m_bottomLeft);
            m_gravSub.MenuItems.Add(m_bottomRight);
            m_gravSub.MenuItems.Add(m_centre);
            // This check mark must match the eTopLeft default set in the constructor, or the menu
            // will show the wrong gravity until the first click.
            m_topLeft.Checked = true;
            
            // Third, create the main menu
            m_menu.MenuItems.Add(m_mark);
            m_menu.MenuItems.Add(m_gravSub);
            m_menu.MenuItems.Add(m_paste);
            m_menu.MenuItems.Add(m_pasteTrans);
            
            // Fourth, create the hash maps
            m_modeMap = new Hashtable();
            m_gravMap = new Hashtable();
            m_modeMap[m_mark]  = EMode.eMark;
            m_modeMap[m_paste] = EMode.ePaste;
            m_modeMap[m_pasteTrans] = EMode.ePasteTransparent;
            m_gravMap[m_topLeft] = EGravity.eTopLeft;
            m_gravMap[m_topRight] = EGravity.eTopRight;
            m_gravMap[m_bottomLeft] = EGravity.eBottomLeft;
            m_gravMap[m_bottomRight] = EGravity.eBottomRight;
            m_gravMap[m_centre] = EGravity.eCentre;
        }
        
        /// <summary>
        /// The three mode items share this handler. The chosen mode persists until the caller
        /// overwrites it through Mode.
        /// </summary>
        private void OnMenu(object sender, EventArgs e)
        {
            m_mode = (EMode)m_modeMap[sender];
        }

        private void OnGravity(object sender, EventArgs e)
        {
            MenuItem toBeChecked = (MenuItem)sender;
            m_grav = (EGravity)m_gravMap[sender];
            // Clearing all five items before checking the sender keeps exactly one gravity item
            // checked, like a radio group.
            foreach(MenuItem i in m_gravSub.MenuItems)
            {
                i.Checked = false;
            }
            toBeChecked.Checked = true;
        }
    }
}
