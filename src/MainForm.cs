/*
 * Edits a font of glyph bitmaps for character codes 32 to 126, where selection index 0 to 94 is
 * the code minus 32. The glyph list in m_chars is the document, and the GfxEditor shows a separate
 * BitmapChar built from the selected entry. Edits in the editor reach the list only through
 * FetchEdit. So every handler that changes glyphs first calls FetchEdit, then changes one entry or
 * all of them (per Apply To All), then reloads the editor with a new BitmapChar built from the
 * selected entry. SelectChar keeps the trackbar, code box and character combo in step, and
 * ChangesAllowed guards New, Open and closing against losing unsaved changes.
 */
using System;
using System.Drawing;
using System.IO;
using System.Text;
using System.ComponentModel;
using System.Windows.Forms;
using System.Drawing.Drawing2D;
using System.Drawing.Imaging;

namespace BitmapFontEd {
  public class MainForm : System.Windows.Forms.Form {
		private System.Windows.Forms.Label label2;
  	private System.Windows.Forms.Label label1;
  	private System.Windows.Forms.MenuItem m_helpMenu;
  	private System.Windows.Forms.NumericUpDown m_codeSelect;
  	private System.Windows.Forms.GroupBox m_globaladjustGroup;
  	private System.Windows.Forms.GroupBox m_adjustGroup;
  	private System.Windows.Forms.Button m_scrollDown;
  	private System.Windows.Forms.Button m_scrollUp;
  	private System.Windows.Forms.MenuItem m_break1;
  	private System.Windows.Forms.MenuItem m_fileMenu;
  	private GfxEditor m_edit;
  	/// <summary>
  	/// Glyph list indexed by code minus 32, as GrabChar's m_chars[ch - 32] relies on.
  	/// </summary>
  	private BitmapCharList m_chars;
  	private System.Windows.Forms.Button m_mirrorVertical;
  	/// <summary>
  	/// Index of the glyph shown in the editor; its character code is this value plus 32.
  	/// </summary>
  	private int m_selected;
  	/// <summary>
  	/// True while SelectChar sets the three selectors, so their change events do not call
  	/// SelectChar again.
  	/// </summary>
  	private bool m_inSelect;
  	/// <summary>
  	/// Last glow colour accepted in the Edge dialog, offered as the starting colour next time.
  	/// </summary>
  	private Color m_glowCol = Color.White;
  	private System.Windows.Forms.Button m_autoheight;
  	private System.Windows.Forms.Button m_rotRight;
  	private System.Windows.Forms.Button m_setsize;
  	private System.Windows.Forms.Button m_topleft;
  	private System.Windows.Forms.Button m_revert;
  	private System.Windows.Forms.Button m_dropShadow;
  	/// <summary>
  	/// File used by Save and offered as the default name in the Open and Save As dialogs; empty
  	/// until a file is opened or saved.
  	/// </summary>
  	private string m_path;
  	private System.Windows.Forms.MenuItem m_about;
  	private System.Windows.Forms.Label label3;
  	private System.Windows.Forms.Button m_scrollRight;
  	private System.Windows.Forms.CheckBox m_applyAll;
  	private System.Windows.Forms.Button m_grabFont;
  	private System.Windows.Forms.Label label6;
  	private System.Windows.Forms.Button m_rotLeft;
  	private System.Windows.Forms.Label label4;
  	private System.Windows.Forms.TrackBar m_charSelect;
  	private System.Windows.Forms.MainMenu m_menu;
  	private DropShadowForm m_shadowForm;
  	private System.Windows.Forms.Button m_resize;
  	private System.Windows.Forms.ComboBox m_asciiSelect;
  	private System.Windows.Forms.Button m_edge;
  	private System.Windows.Forms.MenuItem m_quit;
  	private System.Windows.Forms.MenuItem m_save;
  	private System.Windows.Forms.Label label5;
  	private System.Windows.Forms.MenuItem m_saveAs;
  	private System.Windows.Forms.Button m_minunused;
  	private System.Windows.Forms.Button m_scrollLeft;
  	private System.Windows.Forms.GroupBox m_editGroup;
  	private System.Windows.Forms.MenuItem m_new;
  	private System.Windows.Forms.MenuItem m_open;
  	private System.Windows.Forms.Button m_mirrorHorizontal;
  	private System.Windows.Forms.GroupBox m_selectGroup;
  	private System.Windows.Forms.Button m_autowidth;
  	private System.Windows.Forms.Button m_clear;
  	
  	public MainForm() {
  			//
  			// Required for Windows Form Designer support
  			//
  			InitializeComponent();
  
  			//
  			//additional initialization
  			//
  			m_edit = new GfxEditor();
  			m_edit.Location = new Point(4,16);
  			m_editGroup.Controls.Add(m_edit);
  			
  			m_shadowForm = new DropShadowForm();
  			
  			m_chars = new BitmapCharList();
  			
  			// Adds one item per code from 32 to 126, so a combo index equals code minus 32; for
  			// example 'A' (65) sits at index 33.
  			for (byte ch = 32; ch < 127; ch++) {
  				switch (ch) {
  					case 32: // Space
  						m_asciiSelect.Items.Add("Space");
  						break;
  					case 127: // Delete
  						m_asciiSelect.Items.Add("DEL");
  						break;
  					default:
  						m_asciiSelect.Items.Add(Encoding.ASCII.GetString(new byte[]{ch}));
  						break;
  				}
  			}
  			
  			m_path = "";
  			m_save.Enabled = false;
  			
  			m_selected = 0;
  			// Runs only after the list and combo items exist, because it sets SelectedIndex and
  			// loads entry 0 (Space) into the editor.
  			SelectChar(0);
  	}
	
	/// <summary>
	/// The main entry point for the application.
	/// </summary>
	[STAThread]
	public static void Main(string[] args)
	{
		Application.Run(new MainForm());
	}

  /// <summary>
  /// Designer layout; the trackbar maximum of 94 and the code box range of 32 to 126 match the
  /// index-to-code mapping.
  /// </summary>
  private void InitializeComponent() {
  			this.m_clear = new System.Windows.Forms.Button();
  			this.m_autowidth = new System.Windows.Forms.Button();
  			this.m_selectGroup = new System.Windows.Forms.GroupBox();
  			this.m_mirrorHorizontal = new System.Windows.Forms.Button();
  			this.m_open = new System.Windows.Forms.MenuItem();
  			this.m_new = new System.Windows.Forms.MenuItem();
  			this.m_editGroup = new System.Windows.Forms.GroupBox();
  			this.m_scrollLeft = new System.Windows.Forms.Button();
  			this.m_minunused = new System.Windows.Forms.Button();
  			this.m_saveAs = new System.Windows.Forms.MenuItem();
  			this.label5 = new System.Windows.Forms.Label();
  			this.m_save = new System.Windows.Forms.MenuItem();
  			this.m_quit = new System.Windows.Forms.MenuItem();
  			this.m_edge = new System.Windows.Forms.Button();
  			this.m_asciiSelect = new System.Windows.Forms.ComboBox();
  			this.m_resize = new System.Windows.Forms.Button();
  			this.m_menu = new System.Windows.Forms.MainMenu();
  			this.m_charSelect = new System.Windows.Forms.TrackBar();
  			this.label4 = new System.Windows.Forms.Label();
  			this.m_rotLeft = new System.Windows.Forms.Button();
  			this.label6 = new System.Windows.Forms.Label();
  			this.m_grabFont = new System.Windows.Forms.Button();
  			this.m_applyAll = new System.Windows.Forms.CheckBox();
  			this.m_scrollRight = new System.Windows.Forms.Button();
  			this.label3 = new System.Windows.Forms.Label();
  			this.m_about = new System.Windows.Forms.MenuItem();
  			this.m_dropShadow = new System.Windows.Forms.Button();
  			this.m_revert = new System.Windows.Forms.Button();
  			this.m_topleft = new System.Windows.Forms.Button();
  			this.m_setsize = new System.Windows.Forms.Button();
  			this.m_rotRight = new System.Windows.Forms.Button();
  			this.m_autoheight = new System.Windows.Forms.Button();
  			this.m_mirrorVertical = new System.Windows.Forms.Button();
  			this.m_fileMenu = new System.Windows.Forms.MenuItem();
  			this.m_break1 = new System.Windows.Forms.MenuItem();
  			this.m_scrollUp = new System.Windows.Forms.Button();
  			this.m_scrollDown = new System.Windows.Forms.Button();
  			this.m_adjustGroup = new System.Windows.Forms.GroupBox();
  			this.m_globaladjustGroup = new System.Windows.Forms.GroupBox();
  			this.m_codeSelect = new System.Windows.Forms.NumericUpDown();
  			this.m_helpMenu = new System.Windows.Forms.MenuItem();
  			this.label1 = new System.Windows.Forms.Label();
  			this.label2 = new System.Windows.Forms.Label();
  			this.m_selectGroup.SuspendLayout();
  			((System.ComponentModel.ISupportInitialize)(this.m_charSelect)).BeginInit();
  			this.m_adjustGroup.SuspendLayout();
  			this.m_globaladjustGroup.SuspendLayout();
  			((System.ComponentModel.ISupportInitialize)(this.m_codeSelect)).BeginInit();
  			this.SuspendLayout();
  			// 
  			// m_clear
  			// 
  			this.m_clear.Location = new System.Drawing.Point(8, 40);
  			this.m_clear.Name = "m_clear";
  			this.m_clear.Size = new System.Drawing.Size(96, 24);
  			this.m_clear.TabIndex = 3;
  			this.m_clear.Text = "Clear";
  			this.m_clear.Click += new System.EventHandler(this.OnClear);
  			// 
  			// m_autowidth
  			// 
  			this.m_autowidth.Location = new System.Drawing.Point(112, 40);
  			this.m_autowidth.Name = "m_autowidth";
  			this.m_autowidth.Size = new System.Drawing.Size(96, 24);
  			this.m_autowidth.TabIndex = 19;
  			this.m_autowidth.Text = "Auto Width";
  			this.m_autowidth.Click += new System.EventHandler(this.OnAutoWidth);
  			// 
  			// m_selectGroup
  			// 
  			this.m_selectGroup.Controls.Add(this.m_codeSelect);
  			this.m_selectGroup.Controls.Add(this.m_asciiSelect);
  			this.m_selectGroup.Controls.Add(this.m_revert);
  			this.m_selectGroup.Controls.Add(this.m_charSelect);
  			this.m_selectGroup.Controls.Add(this.label2);
  			this.m_selectGroup.Controls.Add(this.label1);
  			this.m_selectGroup.Location = new System.Drawing.Point(8, 344);
  			this.m_selectGroup.Name = "m_selectGroup";
  			this.m_selectGroup.Size = new System.Drawing.Size(408, 112);
  			this.m_selectGroup.TabIndex = 1;
  			this.m_selectGroup.TabStop = false;
  			this.m_selectGroup.Text = "Character";
  			// 
  			// m_mirrorHorizontal
  			// 
  			this.m_mirrorHorizontal.Location = new System.Drawing.Point(8, 88);
  			this.m_mirrorHorizontal.Name = "m_mirrorHorizontal";
  			this.m_mirrorHorizontal.Size = new System.Drawing.Size(96, 24);
  			this.m_mirrorHorizontal.TabIndex = 5;
  			this.m_mirrorHorizontal.Text = "Horizontal";
  			this.m_mirrorHorizontal.Click += new System.EventHandler(this.OnHorizontalMirror);
  			// 
  			// m_open
  			// 
  			this.m_open.Index = 1;
  			this.m_open.Shortcut = System.Windows.Forms.Shortcut.CtrlO;
  			this.m_open.Text = "&Open";
  			this.m_open.Click += new System.EventHandler(this.OnOpen);
  			// 
  			// m_new
  			// 
  			this.m_new.Index = 0;
  			this.m_new.Shortcut = System.Windows.Forms.Shortcut.CtrlN;
  			this.m_new.Text = "&New";
  			this.m_new.Click += new System.EventHandler(this.OnNew);
  			// 
  			// m_editGroup
  			// 
  			this.m_editGroup.Location = new System.Drawing.Point(8, 8);
  			this.m_editGroup.Name = "m_editGroup";
  			this.m_editGroup.Size = new System.Drawing.Size(408, 328);
  			this.m_editGroup.TabIndex = 1;
  			this.m_editGroup.TabStop = false;
  			this.m_editGroup.Text = "Editor";
  			// 
  			// m_scrollLeft
  			// 
  			this.m_scrollLeft.Location = new System.Drawing.Point(8, 136);
  			this.m_scrollLeft.Name = "m_scrollLeft";
  			this.m_scrollLeft.Size = new System.Drawing.Size(96, 24);
  			this.m_scrollLeft.TabIndex = 8;
  			this.m_scrollLeft.Text = "Left";
  			this.m_scrollLeft.Click += new System.EventHandler(this.OnLeftScroll);
  			// 
  			// m_minunused
  			// 
  			this.m_minunused.Location = new System.Drawing.Point(8, 80);
  			this.m_minunused.Name = "m_minunused";
  			this.m_minunused.Size = new System.Drawing.Size(96, 24);
  			this.m_minunused.TabIndex = 5;
  			this.m_minunused.Text = "Unused to 1x1";
  			this.m_minunused.Click += new System.EventHandler(this.OnMinimizeUnused);
  			// 
  			// m_saveAs
  			// 
  			this.m_saveAs.Index = 3;
  			this.m_saveAs.Shortcut = System.Windows.Forms.Shortcut.F12;
  			this.m_saveAs.Text = "S&ave as...";
  			this.m_saveAs.Click += new System.EventHandler(this.OnSaveAs);
  			// 
  			// label5
  			// 
  			this.label5.Location = new System.Drawing.Point(8, 200);
  			this.label5.Name = "label5";
  			this.label5.Size = new System.Drawing.Size(72, 16);
  			this.label5.TabIndex = 11;
  			this.label5.Text = "Rotate";
  			this.label5.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
  			// 
  			// m_save
  			// 
  			this.m_save.Index = 2;
  			this.m_save.Shortcut = System.Windows.Forms.Shortcut.CtrlS;
  			this.m_save.Text = "&Save";
  			this.m_save.Click += new System.EventHandler(this.OnSave);
  			// 
  			// m_quit
  			// 
  			this.m_quit.Index = 5;
  			this.m_quit.Shortcut = System.Windows.Forms.Shortcut.CtrlQ;
  			this.m_quit.Text = "&Quit";
  			this.m_quit.Click += new System.EventHandler(this.OnQuit);
  			// 
  			// m_edge
  			// 
  			this.m_edge.Location = new System.Drawing.Point(112, 264);
  			this.m_edge.Name = "m_edge";
  			this.m_edge.Size = new System.Drawing.Size(96, 24);
  			this.m_edge.TabIndex = 17;
  			this.m_edge.Text = "Edge";
  			this.m_edge.Click += new System.EventHandler(this.OnEdge);
  			// 
  			// m_asciiSelect
  			// 
  			this.m_asciiSelect.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
  			this.m_asciiSelect.Location = new System.Drawing.Point(224, 64);
  			this.m_asciiSelect.MaxDropDownItems = 20;
  			this.m_asciiSelect.Name = "m_asciiSelect";
  			this.m_asciiSelect.Size = new System.Drawing.Size(64, 21);
  			this.m_asciiSelect.TabIndex = 9;
  			this.m_asciiSelect.SelectedIndexChanged += new System.EventHandler(this.OnSelectByChar);
  			// 
  			// m_resize
  			// 
  			this.m_resize.Location = new System.Drawing.Point(8, 16);
  			this.m_resize.Name = "m_resize";
  			this.m_resize.Size = new System.Drawing.Size(96, 24);
  			this.m_resize.TabIndex = 1;
  			this.m_resize.Text = "Resize All";
  			this.m_resize.Click += new System.EventHandler(this.OnResize);
  			// 
  			// m_menu
  			// 
  			this.m_menu.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
            this.m_fileMenu,
            this.m_helpMenu});
  			// 
  			// m_charSelect
  			// 
  			this.m_charSelect.Location = new System.Drawing.Point(8, 16);
  			this.m_charSelect.Maximum = 94;
  			this.m_charSelect.Name = "m_charSelect";
  			this.m_charSelect.Size = new System.Drawing.Size(392, 42);
  			this.m_charSelect.TabIndex = 6;
  			this.m_charSelect.Scroll += new System.EventHandler(this.OnSelectChar);
  			// 
  			// label4
  			// 
  			this.label4.Location = new System.Drawing.Point(8, 120);
  			this.label4.Name = "label4";
  			this.label4.Size = new System.Drawing.Size(72, 16);
  			this.label4.TabIndex = 6;
  			this.label4.Text = "Scroll";
  			this.label4.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
  			// 
  			// m_rotLeft
  			// 
  			this.m_rotLeft.Location = new System.Drawing.Point(8, 216);
  			this.m_rotLeft.Name = "m_rotLeft";
  			this.m_rotLeft.Size = new System.Drawing.Size(96, 24);
  			this.m_rotLeft.TabIndex = 13;
  			this.m_rotLeft.Text = "Left";
  			this.m_rotLeft.Click += new System.EventHandler(this.OnRotateLeft);
  			// 
  			// label6
  			// 
  			this.label6.Location = new System.Drawing.Point(8, 248);
  			this.label6.Name = "label6";
  			this.label6.Size = new System.Drawing.Size(88, 16);
  			this.label6.TabIndex = 14;
  			this.label6.Text = "Special Effects";
  			this.label6.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
  			// 
  			// m_grabFont
  			// 
  			this.m_grabFont.Location = new System.Drawing.Point(8, 296);
  			this.m_grabFont.Name = "m_grabFont";
  			this.m_grabFont.Size = new System.Drawing.Size(96, 24);
  			this.m_grabFont.TabIndex = 18;
  			this.m_grabFont.Text = "Grab Font";
  			this.m_grabFont.Click += new System.EventHandler(this.OnGrabFont);
  			// 
  			// m_applyAll
  			// 
  			this.m_applyAll.Location = new System.Drawing.Point(8, 16);
  			this.m_applyAll.Name = "m_applyAll";
  			this.m_applyAll.Size = new System.Drawing.Size(88, 16);
  			this.m_applyAll.TabIndex = 1;
  			this.m_applyAll.Text = "Apply To All";
  			// 
  			// m_scrollRight
  			// 
  			this.m_scrollRight.Location = new System.Drawing.Point(112, 136);
  			this.m_scrollRight.Name = "m_scrollRight";
  			this.m_scrollRight.Size = new System.Drawing.Size(96, 24);
  			this.m_scrollRight.TabIndex = 9;
  			this.m_scrollRight.Text = "Right";
  			this.m_scrollRight.Click += new System.EventHandler(this.OnRightScroll);
  			// 
  			// label3
  			// 
  			this.label3.Location = new System.Drawing.Point(8, 72);
  			this.label3.Name = "label3";
  			this.label3.Size = new System.Drawing.Size(72, 16);
  			this.label3.TabIndex = 3;
  			this.label3.Text = "Mirror";
  			this.label3.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
  			// 
  			// m_about
  			// 
  			this.m_about.Index = 0;
  			this.m_about.Text = "&About";
  			this.m_about.Click += new System.EventHandler(this.OnAbout);
  			// 
  			// m_dropShadow
  			// 
  			this.m_dropShadow.Location = new System.Drawing.Point(8, 264);
  			this.m_dropShadow.Name = "m_dropShadow";
  			this.m_dropShadow.Size = new System.Drawing.Size(96, 24);
  			this.m_dropShadow.TabIndex = 16;
  			this.m_dropShadow.Text = "Drop Shadow";
  			this.m_dropShadow.Click += new System.EventHandler(this.OnDropShadow);
  			// 
  			// m_revert
  			// 
  			this.m_revert.Location = new System.Drawing.Point(304, 64);
  			this.m_revert.Name = "m_revert";
  			this.m_revert.Size = new System.Drawing.Size(88, 24);
  			this.m_revert.TabIndex = 7;
  			this.m_revert.Text = "Revert";
  			this.m_revert.Click += new System.EventHandler(this.OnRevert);
  			// 
  			// m_topleft
  			// 
  			this.m_topleft.Location = new System.Drawing.Point(112, 16);
  			this.m_topleft.Name = "m_topleft";
  			this.m_topleft.Size = new System.Drawing.Size(96, 24);
  			this.m_topleft.TabIndex = 2;
  			this.m_topleft.Text = "Align Top Left";
  			this.m_topleft.Click += new System.EventHandler(this.OnAlignTopLeft);
  			// 
  			// m_setsize
  			// 
  			this.m_setsize.Location = new System.Drawing.Point(112, 48);
  			this.m_setsize.Name = "m_setsize";
  			this.m_setsize.Size = new System.Drawing.Size(96, 24);
  			this.m_setsize.TabIndex = 4;
  			this.m_setsize.Text = "Set Size";
  			this.m_setsize.Click += new System.EventHandler(this.OnSetSize);
  			// 
  			// m_rotRight
  			// 
  			this.m_rotRight.Location = new System.Drawing.Point(112, 216);
  			this.m_rotRight.Name = "m_rotRight";
  			this.m_rotRight.Size = new System.Drawing.Size(96, 24);
  			this.m_rotRight.TabIndex = 14;
  			this.m_rotRight.Text = "Right";
  			this.m_rotRight.Click += new System.EventHandler(this.OnRotateRight);
  			// 
  			// m_autoheight
  			// 
  			this.m_autoheight.Location = new System.Drawing.Point(8, 48);
  			this.m_autoheight.Name = "m_autoheight";
  			this.m_autoheight.Size = new System.Drawing.Size(96, 24);
  			this.m_autoheight.TabIndex = 3;
  			this.m_autoheight.Text = "Auto Height";
  			this.m_autoheight.Click += new System.EventHandler(this.OnAutoHeight);
  			// 
  			// m_mirrorVertical
  			// 
  			this.m_mirrorVertical.Location = new System.Drawing.Point(112, 88);
  			this.m_mirrorVertical.Name = "m_mirrorVertical";
  			this.m_mirrorVertical.Size = new System.Drawing.Size(96, 24);
  			this.m_mirrorVertical.TabIndex = 6;
  			this.m_mirrorVertical.Text = "Vertical";
  			this.m_mirrorVertical.Click += new System.EventHandler(this.OnVerticalMirror);
  			// 
  			// m_fileMenu
  			// 
  			this.m_fileMenu.Index = 0;
  			this.m_fileMenu.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
            this.m_new,
            this.m_open,
            this.m_save,
            this.m_saveAs,
            this.m_break1,
            this.m_quit});
  			this.m_fileMenu.Text = "&File";
  			// 
  			// m_break1
  			// 
  			this.m_break1.Index = 4;
  			this.m_break1.Text = "-";
  			// 
  			// m_scrollUp
  			// 
  			this.m_scrollUp.Location = new System.Drawing.Point(8, 168);
  			this.m_scrollUp.Name = "m_scrollUp";
  			this.m_scrollUp.Size = new System.Drawing.Size(96, 24);
  			this.m_scrollUp.TabIndex = 10;
  			this.m_scrollUp.Text = "Up";
  			this.m_scrollUp.Click += new System.EventHandler(this.OnUpScroll);
  			// 
  			// m_scrollDown
  			// 
  			this.m_scrollDown.Location = new System.Drawing.Point(112, 168);
  			this.m_scrollDown.Name = "m_scrollDown";
  			this.m_scrollDown.Size = new System.Drawing.Size(96, 24);
  			this.m_scrollDown.TabIndex = 11;
  			this.m_scrollDown.Text = "Down";
  			this.m_scrollDown.Click += new System.EventHandler(this.OnDownScroll);
  			// 
  			// m_adjustGroup
  			// 
  			this.m_adjustGroup.Controls.Add(this.m_autowidth);
  			this.m_adjustGroup.Controls.Add(this.m_grabFont);
  			this.m_adjustGroup.Controls.Add(this.m_edge);
  			this.m_adjustGroup.Controls.Add(this.m_dropShadow);
  			this.m_adjustGroup.Controls.Add(this.label6);
  			this.m_adjustGroup.Controls.Add(this.m_rotRight);
  			this.m_adjustGroup.Controls.Add(this.m_rotLeft);
  			this.m_adjustGroup.Controls.Add(this.label5);
  			this.m_adjustGroup.Controls.Add(this.m_scrollDown);
  			this.m_adjustGroup.Controls.Add(this.m_scrollUp);
  			this.m_adjustGroup.Controls.Add(this.m_scrollRight);
  			this.m_adjustGroup.Controls.Add(this.m_scrollLeft);
  			this.m_adjustGroup.Controls.Add(this.label4);
  			this.m_adjustGroup.Controls.Add(this.m_mirrorVertical);
  			this.m_adjustGroup.Controls.Add(this.m_mirrorHorizontal);
  			this.m_adjustGroup.Controls.Add(this.label3);
  			this.m_adjustGroup.Controls.Add(this.m_clear);
  			this.m_adjustGroup.Controls.Add(this.m_applyAll);
  			this.m_adjustGroup.Location = new System.Drawing.Point(424, 128);
  			this.m_adjustGroup.Name = "m_adjustGroup";
  			this.m_adjustGroup.Size = new System.Drawing.Size(216, 328);
  			this.m_adjustGroup.TabIndex = 3;
  			this.m_adjustGroup.TabStop = false;
  			this.m_adjustGroup.Text = "Adjustments and Effects";
  			// 
  			// m_globaladjustGroup
  			// 
  			this.m_globaladjustGroup.Controls.Add(this.m_minunused);
  			this.m_globaladjustGroup.Controls.Add(this.m_setsize);
  			this.m_globaladjustGroup.Controls.Add(this.m_autoheight);
  			this.m_globaladjustGroup.Controls.Add(this.m_topleft);
  			this.m_globaladjustGroup.Controls.Add(this.m_resize);
  			this.m_globaladjustGroup.Location = new System.Drawing.Point(424, 8);
  			this.m_globaladjustGroup.Name = "m_globaladjustGroup";
  			this.m_globaladjustGroup.Size = new System.Drawing.Size(216, 112);
  			this.m_globaladjustGroup.TabIndex = 2;
  			this.m_globaladjustGroup.TabStop = false;
  			this.m_globaladjustGroup.Text = "Global Adjustments";
  			// 
  			// m_codeSelect
  			// 
  			this.m_codeSelect.Location = new System.Drawing.Point(88, 64);
  			this.m_codeSelect.Maximum = new decimal(new int[] {
            126,
            0,
            0,
            0});
  			this.m_codeSelect.Minimum = new decimal(new int[] {
            32,
            0,
            0,
            0});
  			this.m_codeSelect.Name = "m_codeSelect";
  			this.m_codeSelect.ReadOnly = true;
  			this.m_codeSelect.Size = new System.Drawing.Size(64, 21);
  			this.m_codeSelect.TabIndex = 10;
  			this.m_codeSelect.Value = new decimal(new int[] {
            32,
            0,
            0,
            0});
  			this.m_codeSelect.ValueChanged += new System.EventHandler(this.OnSelectByCode);
  			// 
  			// m_helpMenu
  			// 
  			this.m_helpMenu.Index = 1;
  			this.m_helpMenu.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
            this.m_about});
  			this.m_helpMenu.Text = "&Help";
  			// 
  			// label1
  			// 
  			this.label1.Location = new System.Drawing.Point(16, 64);
  			this.label1.Name = "label1";
  			this.label1.Size = new System.Drawing.Size(72, 24);
  			this.label1.TabIndex = 1;
  			this.label1.Text = "ASCII Code:";
  			this.label1.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
  			// 
  			// label2
  			// 
  			this.label2.Location = new System.Drawing.Point(160, 64);
  			this.label2.Name = "label2";
  			this.label2.Size = new System.Drawing.Size(72, 24);
  			this.label2.TabIndex = 3;
  			this.label2.Text = "Character:";
  			this.label2.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
  			// 
  			// MainForm
  			// 
  			this.AutoScaleBaseSize = new System.Drawing.Size(5, 14);
  			this.ClientSize = new System.Drawing.Size(650, 471);
  			this.Controls.Add(this.m_adjustGroup);
  			this.Controls.Add(this.m_globaladjustGroup);
  			this.Controls.Add(this.m_selectGroup);
  			this.Controls.Add(this.m_editGroup);
  			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
  			this.MaximizeBox = false;
  			this.Menu = this.m_menu;
  			this.MinimumSize = new System.Drawing.Size(648, 504);
  			this.Name = "MainForm";
  			this.Text = "Bitmap Font Editor";
  			this.Closing += new System.ComponentModel.CancelEventHandler(this.OnClosing);
  			this.m_selectGroup.ResumeLayout(false);
  			((System.ComponentModel.ISupportInitialize)(this.m_charSelect)).EndInit();
  			this.m_adjustGroup.ResumeLayout(false);
  			this.m_globaladjustGroup.ResumeLayout(false);
  			((System.ComponentModel.ISupportInitialize)(this.m_codeSelect)).EndInit();
  			this.ResumeLayout(false);
  	}
  	  	
  	/// <summary>
  	/// False when the editor holds no glyph, so callers need no null check.
  	/// </summary>
  	bool EditChanged {
  		get { return m_edit.BitmapChar != null && m_edit.BitmapChar.Changed; }
  	}
  	
  	bool ChangesAllowed	{	
  		get {
  			// Because && binds tighter than ||, the prompt appears only if the list or the editor
  			// has unsaved changes; answering yes permits discarding them.
  			return !m_chars.Changed && !EditChanged || Util.YesNo("Abandon changes?");
  		}
  	}
  	
  	// MAIN MENU HANDLERS
  	
  	void OnAbout(object sender, System.EventArgs e) {
  		Util.About();
  	}
  				
  			
  	void OnNew(object sender, System.EventArgs e) {
  		if (ChangesAllowed) {
  			m_chars = new BitmapCharList();
  			// OnSelectChar then reloads the editor from the new list at the trackbar's current
  			// position.
  			m_edit.BitmapChar = new BitmapChar();
  			OnSelectChar(null, null);
  			// Disabling Save means the new font must first be written through Save As, even though
  			// m_path still names the earlier file.
  			m_save.Enabled = false;
  		}
  	}
  	
  	void OnOpen(object sender, System.EventArgs e) {
  		// Display File Open Dialog
  		if (ChangesAllowed) {
  			OpenFileDialog dialog = new OpenFileDialog();
  			dialog.FileName = m_path;
  			dialog.Filter = "Bitmap Font Files (*.bmf)|*.bmf|All files (*.*)|*.*";
  			if (dialog.ShowDialog() == DialogResult.OK) {
  				try {
  					using (FileStream file = File.Open(dialog.FileName, FileMode.Open, FileAccess.Read)) {
  						// m_chars is replaced only if Input returns; on an exception the previous
  						// list stays loaded and m_path is unchanged.
  						m_chars = BitmapCharList.Input(file);
  						m_path = dialog.FileName;
  						m_save.Enabled = true;
  						file.Close();
  					}
  				} catch (Exception err) {
  					Util.Error("Error opening " + dialog.FileName + ":\n" + err.Message);
  				}
  			}
  			// Runs whether the dialog was accepted, cancelled or failed, reloading the editor from
  			// the current list at the same index.
  			m_edit.BitmapChar = new BitmapChar(m_chars[m_selected]);
  		}
  	}
  	
  	void OnSave(object sender, System.EventArgs e) {
  		// Puts pending editor changes into the list before it is written.
  		FetchEdit();
  		try {
  			// FileMode.Create overwrites any existing file at m_path.
  			using (FileStream file = File.Open(m_path, FileMode.Create, FileAccess.ReadWrite)) {
  				m_chars.Output(file);
  				m_edit.BitmapChar = new BitmapChar(m_chars[m_selected]);
  				file.Close();
  			}
  		} catch (Exception err) {
  			Util.Error("Error writing " + m_path + ":\n" + err.Message);
  		}
  	}
  	
  	void OnSaveAs(object sender, System.EventArgs e) {
  		SaveFileDialog dialog = new SaveFileDialog();
  		dialog.FileName = m_path;
  		dialog.Filter = "Bitmap Font Files (*.bmf)|*.bmf|All files (*.*)|*.*";
  		if (dialog.ShowDialog() == DialogResult.OK) {
  			// Only after OK; the path and Save are updated only if Output succeeds, since an
  			// exception skips those lines.
  			FetchEdit();
  			try {
  				using (FileStream file = File.Open(dialog.FileName, FileMode.Create, FileAccess.ReadWrite)) {
  					m_chars.Output(file);
  					m_edit.BitmapChar = new BitmapChar(m_chars[m_selected]);
  					m_path = dialog.FileName;
  					m_save.Enabled = true;
  					file.Close();
  				}
  			} catch (Exception err) {
  				Util.Error("Error writing " + dialog.FileName + ":\n" + err.Message);
  			}
  		}
  	}
  	
  	void OnQuit(object sender, System.EventArgs e) {
  		// Cause application to close
  		Close();
  	}
  	
  	void OnClosing(object sender, System.ComponentModel.CancelEventArgs e) {
  		// Prompt on exit
  		if (!ChangesAllowed) {
  			// Declining to abandon changes cancels the close; Quit reaches here too through Close.
  			e.Cancel = true;
  		}
  	}
  	
  	  	
  	// MAIN FORM HANDLERS
  	void FetchEdit() {
  		// Writes the editor's glyph into the selected slot only when it reports changes.
  		// Afterwards callers load a new BitmapChar built from that slot, so the editor does not
  		// work on the list entry itself.
  		if (EditChanged) {
  			m_chars[m_selected] = m_edit.BitmapChar;
  		}
  	}
  	
  	void SelectChar(int sel) {
  		m_inSelect = true;
  		// Must run before m_selected changes, or edits to the old glyph would be stored in the
  		// newly selected slot.
  		FetchEdit();
  		m_selected = sel;
  		// Each of these three assignments can raise a selector change event; m_inSelect makes
  		// those handlers do nothing. Example: sel 33 gives code 65 and combo index 33.
  		m_charSelect.Value = sel;
  		m_codeSelect.Value = sel + 32;
  		m_asciiSelect.SelectedIndex = sel;
  		m_edit.BitmapChar = new BitmapChar(m_chars[m_selected]);
  		m_inSelect = false;
  	}
  	
  	void OnSelectByCode(object sender, System.EventArgs e) {
  		if (!m_inSelect) {
  			// Code 65 maps to index 33.
  			SelectChar(Convert.ToInt32(m_codeSelect.Value)-32);
  		}	
  	}
  	
  	void OnSelectByChar(object sender, System.EventArgs e) {
  		if (!m_inSelect) {
  			SelectChar(m_asciiSelect.SelectedIndex);
  		}
  	}
  	
  	void OnSelectChar(object sender, System.EventArgs e) {
  		if (!m_inSelect) {
  			// Also called from OnNew with null arguments to reload the current position.
  			SelectChar(m_charSelect.Value);
  		}
  	}
  	
  	void OnRevert(object sender, System.EventArgs e) {
  		// Discards editor changes by reloading from the list without calling FetchEdit.
  		m_edit.BitmapChar = new BitmapChar(m_chars[m_selected]);
  	}
  	
  	void OnResize(object sender, System.EventArgs e) {
  		// The target size comes from the editor's current glyph dimensions.
  		int width = m_edit.CharWidth;
  		int height = m_edit.CharHeight;
  		if (Util.YesNo("Sure you want to resize all characters to " + width + " by " + height)) {
  			foreach (BitmapChar ch in m_chars) {
  				ch.Resize(width, height);
  			}
  		}
  	}
  	
  	void OnClear(object sender, System.EventArgs e) {
  		FetchEdit();
  		if (m_applyAll.Checked) {
  			if (Util.YesNo("Clear ALL Characters?")) {
  				foreach (BitmapChar ch in m_chars) {
  					// Clears to the background selected in the editor; declining the prompt leaves
  					// the list untouched, but the editor is still reloaded.
  					ch.Clear(m_edit.SelectedBackground);
  				}
  			}
  		} else {
  			m_chars[m_selected].Clear(m_edit.SelectedBackground);
  		}
  		m_edit.BitmapChar = new BitmapChar(m_chars[m_selected]);
  	}
  	
  	/// <summary>
  	/// Same fetch, apply to one or all, reload sequence as the other single-glyph transforms.
  	/// </summary>
  	void OnHorizontalMirror(object sender, System.EventArgs e) {
  		FetchEdit();
  		if (m_applyAll.Checked) {
  			foreach (BitmapChar ch in m_chars) {
  				ch.MirrorHorizontal();
  			}
  		} else {
  			m_chars[m_selected].MirrorHorizontal();
  		}
  		m_edit.BitmapChar = new BitmapChar(m_chars[m_selected]);
  	}
  	
  	void OnVerticalMirror(object sender, System.EventArgs e) {
  		FetchEdit();
  		if (m_applyAll.Checked) {
  			foreach (BitmapChar ch in m_chars) {
  				ch.MirrorVertical();
  			}
  		} else {
  			m_chars[m_selected].MirrorVertical();
  		}
  		m_edit.BitmapChar = new BitmapChar(m_chars[m_selected]);
  	}
  	
  	/// <summary>
  	/// Shared by the four scroll buttons with unit steps; negative dx moves left and negative dy
  	/// moves up.
  	/// </summary>
  	void Scroll(int dx, int dy) {
  		FetchEdit();
  		if (m_applyAll.Checked) {
  			foreach (BitmapChar ch in m_chars) {
  				ch.Scroll(dx, dy);
  			}
  		} else {
  			m_chars[m_selected].Scroll(dx, dy);
  		}
  		m_edit.BitmapChar = new BitmapChar(m_chars[m_selected]);
  	}
  	
  	void OnLeftScroll(object sender, System.EventArgs e) {
  		Scroll(-1, 0);
  	}
  	
  	void OnRightScroll(object sender, System.EventArgs e) {
  		Scroll(1, 0);
  	}
  	
  	void OnUpScroll(object sender, System.EventArgs e) {
  		Scroll(0, -1);
  	}
  	
  	void OnDownScroll(object sender, System.EventArgs e) {
  		Scroll(0, 1);
  	}
  	
  	void OnRotateLeft(object sender, System.EventArgs e) {
  		FetchEdit();
  		if (m_applyAll.Checked) {
  			foreach (BitmapChar ch in m_chars) {
  				ch.RotateLeft();
  			}
  		} else {
  			m_chars[m_selected].RotateLeft();
  		}
  		m_edit.BitmapChar = new BitmapChar(m_chars[m_selected]);
  	}
  	
  	void OnRotateRight(object sender, System.EventArgs e) {
  		FetchEdit();
  		if (m_applyAll.Checked) {
  			foreach (BitmapChar ch in m_chars) {
  				ch.RotateRight();
  			}
  		} else {
  			m_chars[m_selected].RotateRight();
  		}
  		m_edit.BitmapChar = new BitmapChar(m_chars[m_selected]);
  	}
  	
  	void OnDropShadow(object sender, System.EventArgs e) {
  		if (m_shadowForm.ShowDialog() == DialogResult.OK) {
  			// Shadow offsets and colour are read only after the dialog returns OK.
  			DropShadowForm.Shadow shad = m_shadowForm.ShadowSize;
  			Color col = m_shadowForm.ShadowColour;
  			FetchEdit();
  			if (m_applyAll.Checked) {
  				foreach (BitmapChar ch in m_chars) {
  					ch.DropShadow(shad.DX, shad.DY, col);
  				}
  			} else {
  				m_chars[m_selected].DropShadow(shad.DX, shad.DY, col);
  			}
  			m_edit.BitmapChar = new BitmapChar(m_chars[m_selected]);
  		}
  	}
  	
  	void OnEdge(object sender, System.EventArgs e) {
  		AlphaColourDialog dlg = new AlphaColourDialog("Select Glow Colour");
  		dlg.Color = m_glowCol;
  		if (dlg.ShowDialog() == DialogResult.OK) {
  			// The colour is remembered only when the dialog is accepted.
  			m_glowCol = dlg.Color;
  			FetchEdit();
  			if (m_applyAll.Checked) {
  				foreach(BitmapChar ch in m_chars) {
  					ch.Edge(m_glowCol);
  				}
  			} else {
  				m_chars[m_selected].Edge(m_glowCol);
  			}
  			m_edit.BitmapChar = new BitmapChar(m_chars[m_selected]);
  		}
  	}
  	
  	/// <summary>
  	/// Copies the drawn glyph from the 32x32 bitmap into c, cropped to the right and bottom edges
  	/// of its opaque pixels. It keeps any empty space to the left and top, since copying starts at
  	/// (0,0).
  	/// </summary>
  	void GrabChar(Bitmap bmp, BitmapChar c, ref int max_height) { 
  		// Clear char to background
  		c.Clear(m_edit.BackColor);
  		
  		// Find extents
  		int x, y;
  		int maxx = int.MinValue;
  		int maxy = int.MinValue;
  		for(y = 0; y < 32; y++) {
  			for(x = 0; x < 32; x++) {
  				// A pixel counts as used when its alpha is nonzero.
  				if (bmp.GetPixel(x, y).A != 0) {
  					maxx = Math.Max(maxx, x);
  					maxy = Math.Max(maxy, y);
  				}
  			}
  		}
  		
  		if (maxx == int.MinValue) {
  			// No opaque pixel: c stays cleared at its existing size, and max_height is unchanged.
  			return; // Space character
  		}
  		
  		// Adding 2 turns the last index into a size plus one spare column or row; for example, ink
  		// up to x=9, y=14 gives 11 by 16, capped at 32.
  		maxx = Math.Min(maxx+2, 32);
  		maxy = Math.Min(maxy+2, 32);
  		max_height = Math.Max(max_height, maxy);
  
  		// Grab bitmap to BitmapChar
  		c.Resize(maxx, maxy);
  		for(x = 0; x < maxx; x++) {
  			for(y = 0; y < maxy; y++) {
  				// Copies every pixel in the cropped area, transparent ones included.
  				c[x, y] = bmp.GetPixel(x, y);
  			}
  		}
  }
  	
  	void OnGrabFont(object sender, System.EventArgs e) { 
  		// Select font
  		FontDialog fdlg = new FontDialog();
  		if (fdlg.ShowDialog() == DialogResult.OK) {
  			// Select font colour
  			AlphaColourDialog cdlg = new AlphaColourDialog("Font Colour");
  			cdlg.Color = Color.White;
  			if (cdlg.ShowDialog() == DialogResult.OK) {
  				FetchEdit();
  				// For future BitmapChar resizing
  				int max_height = int.MinValue;
  
  				try {
  					// Grab glyphs
  					using(Bitmap bmp = new Bitmap(32, 32, PixelFormat.Format32bppArgb))
  					using(SolidBrush brush = new SolidBrush(cdlg.Color))
  					using(Graphics gfx = Graphics.FromImage(bmp)) {
  						// Starts at 33, so entry 0 (Space) is left as it was.
  						for (byte ch = 33; ch < 127; ch++) {
  							String s = Encoding.ASCII.GetString(new byte[]{ch});
  							// Each glyph is drawn at (0,0) on a fully transparent canvas, so only
  							// this character's pixels have nonzero alpha.
  							gfx.Clear(Color.Transparent);
  							gfx.DrawString(s, fdlg.Font, brush, 0, 0);
  							// Waits for drawing to finish before GrabChar reads pixels with
  							// GetPixel.
  							gfx.Flush(FlushIntention.Sync);
  							GrabChar(bmp, m_chars[ch - 32], ref max_height);
  						}
  					}
  				
  					// Grab baseline
  					foreach(BitmapChar ch in m_chars) {
  						// Gives every glyph the tallest grabbed height, so all glyphs share one
  						// height and glyphs drawn from the same origin line up.
  						ch.Resize(ch.Width, max_height);
  					}
  					
  					// Redraw current char
  					m_edit.BitmapChar = new BitmapChar(m_chars[m_selected]);
  				
  				} catch (Exception err) {
  					// The message includes the stack trace; the editor is not reloaded on this
  					// path.
  					Util.Error("Problem grabbing font:\n" + err.Message + "\n\n" + err.StackTrace);
  					return;
  				}
  			}
  		}
  	}	
  	
  	void OnAlignTopLeft(object sender, System.EventArgs e) {
  		int dx = int.MaxValue;
  		int dy = int.MaxValue;
  		int gap = 0;
  		
  		// Allow 1px gap around bounds?
  		if (Util.YesNo("Leave one column gap to left and top?")) {
  			gap = 1;
  		}
  		
  		// Find out how much bitmaps must be scrolled by
  		FetchEdit();
  		m_edit.BitmapChar = new BitmapChar(m_chars[m_selected]);
  		foreach(BitmapChar ch in m_chars) {
  			if (ch.FirstUsedRow != -1)
  				dy = Math.Min(ch.FirstUsedRow-gap, dy);
  			if (ch.FirstUsedColumn != -1)
  				dx = Math.Min(ch.FirstUsedColumn-gap, dx);
  		}
  		
  		// Check required alignment
  		if (dx == 0 && dy == 0) {
  			Util.Message("There is a character already aligned to the top left");
  			return;
  		}
  		
  		// Get confirmation
  		if (Util.YesNo("Characters will be scrolled up by "+ dy + " row(s)\nand left by " + dx + " column(s)\n\nContinue?")) {
  			foreach(BitmapChar ch in m_chars) {
  				ch.Scroll(-dx, -dy);
  			}
  			// Marks the list as changed so ChangesAllowed will prompt before it is discarded.
  			m_chars.Changed = true;
  			m_edit.BitmapChar = new BitmapChar(m_chars[m_selected]);
  		}
  	}
  	
  	// Wide to just less than cover all data
  	void OnAutoWidth(object sender, System.EventArgs e) {
  		int offset = 1;
  		
  		// Want a gap on right hand side?
  		if (Util.YesNo("Leave one column gap on right?")) {
  			offset = 2;
  		}
  		
  		FetchEdit();
  		if (m_applyAll.Checked) {
  			foreach(BitmapChar ch in m_chars) {
  				// Example: last used column 7 gives width 8, or 9 with the gap; the result is
  				// clamped to 1 to 32.
  				int width = Math.Max(1, Math.Min(32, ch.LastUsedColumn + offset));
  				ch.Resize(width, ch.Height);
  			}
  		} else {
  			int width = Math.Max(1, Math.Min(32, m_chars[m_selected].LastUsedColumn + offset));
  			m_chars[m_selected].Resize(width, m_chars[m_selected].Height);
  		}
  		m_edit.BitmapChar = new BitmapChar(m_chars[m_selected]);
  	}
  	
  	void OnAutoHeight(object sender, System.EventArgs e) {
  		bool ownHeights = false;
  		// Yes gives every glyph one shared height, No sizes each glyph separately, and Cancel or
  		// closing the dialog returns with no change.
  		System.Windows.Forms.DialogResult result = Util.YesNoCancel("Set all characters to the same height?");
  		
  		// Test setting all characters to the same height
  		switch(result) {
  			case System.Windows.Forms.DialogResult.Yes:
  				ownHeights = false;
  				break;
  			case System.Windows.Forms.DialogResult.No:
  				ownHeights = true;
  				break;
  			default:
  				return;
  		}
  		
  		FetchEdit();
  		if (ownHeights) {
  			// Single characters to their own heights
  			foreach(BitmapChar ch in m_chars) {
  				// Height is the last used row plus one, clamped to 1 to 32.
  				int height = Math.Max(1, Math.Min(32, ch.LastUsedRow+1));
  				ch.Resize(ch.Width, height);
  			}
  		} else {
  			// Make all characters the same height
  			int height = 1;
  			foreach(BitmapChar ch in m_chars) {
  				height = Math.Max(height, Math.Min(32, ch.LastUsedRow+1));
  			}
  			foreach(BitmapChar ch in m_chars) {
  				ch.Resize(ch.Width, height);
  			}
  		}
  		m_chars.Changed = true;
  		m_edit.BitmapChar = new BitmapChar(m_chars[m_selected]);
  	}
  	
  	void OnSetSize(object sender, System.EventArgs e) {
  		SetSizeForm form = new SetSizeForm();
  		if (form.ShowDialog() == DialogResult.OK) {
  			FetchEdit();
  			// Resizes every glyph regardless of the Apply To All box.
  			foreach(BitmapChar ch in m_chars) {
  				ch.Resize(form.CharWidth, form.CharHeight);
  			}
  			m_edit.BitmapChar = new BitmapChar(m_chars[m_selected]);
  		}
  	}
  	
  	void OnMinimizeUnused(object sender, System.EventArgs e) {
  		FetchEdit();
  		foreach(BitmapChar ch in m_chars) {
  			// Shrinks only glyphs with no used column to 1 by 1.
  			if (ch.FirstUsedColumn == -1) {
  				ch.Resize(1, 1);
  			}
  		}
  		m_edit.BitmapChar = new BitmapChar(m_chars[m_selected]);
  	}
  }
}
