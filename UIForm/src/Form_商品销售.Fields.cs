/*
 * Holds the sale form's designer-created controls and grid columns, together with its constructor.
 * After InitializeComponent builds them, NameComponents uses reflection to give each control, grid
 * column and tool strip item that still has an empty Name the name of its field. Lookups by Name
 * therefore depend on the field names here, and renaming a field changes the key that code finds
 * it by. The detail grid and its columns are internal and the rest are private; the reflection
 * reaches both kinds.
 */
using System;
using System.Reflection;
using System.Windows.Forms;

namespace UIForm
{
	/// <summary>
	/// 商品销售：设计器 InitializeComponent 建立的组件与构造函数
	/// </summary>
	public partial class Form_商品销售
	{
		/// <summary>
		/// This is not a control, a column or a tool strip item, so NameComponents skips it.
		/// </summary>
		private System.ComponentModel.IContainer components;
		/// <summary>
		/// Like the other fields below, this control's runtime Name becomes exactly this spelling
		/// unless InitializeComponent assigned one, so any lookup by Name has to use it as written.
		/// </summary>
		private System.Windows.Forms.Button I1NsCU57C2R;
		private System.Windows.Forms.Label ednsC5I8VnF;
		private System.Windows.Forms.Label y3xsCqDNnEb;
		private System.Windows.Forms.Button flRsCpKLT5p;
		private System.Windows.Forms.Button YcFsC2LLv29;
		private System.Windows.Forms.Button TkKsCdy0Qo9;
		private System.Windows.Forms.Button QDMsCR4iodE;
		private System.Windows.Forms.Label ustsCruLPeF;
		private System.Windows.Forms.Label AZWsgU2fGPV;
		private System.Windows.Forms.Button NrAsgilJX6b;
		private System.Windows.Forms.Button Pc0sgdyO1Ye;
		private System.Windows.Forms.Button pI5sCc6WYSy;
		private System.Windows.Forms.Button iFZsgaFx4bk;
		private System.Windows.Forms.Button r7wsgRgstgv;
		private System.Windows.Forms.Button yhFsgBr2FFu;
		private System.Windows.Forms.Button TUusgpJLhcr;
		/// <summary>
		/// Fields with readable names follow the same rule; for example, this button's Name becomes
		/// "btnHangBill" when InitializeComponent leaves it empty.
		/// </summary>
		private System.Windows.Forms.Button btnHangBill;
		private System.Windows.Forms.Button btnRecallBill;
		private System.Windows.Forms.Button uN9sgvNTMXC;
		private System.Windows.Forms.Button yDDsg9GYXyk;
		private System.Windows.Forms.TableLayoutPanel U2ysCETVLD8;
		private System.Windows.Forms.Panel aqIsgX7OOAU;
		/// <summary>
		/// This field and txtAssistantClerk share a stem, but each still gets its own Name, because
		/// field names are unique within the class.
		/// </summary>
		private System.Windows.Forms.TextBox txtAssistantClerk2;
		private System.Windows.Forms.Button btnEntryConfirm;
		private System.Windows.Forms.Button btnEntryReset;
		private System.Windows.Forms.Label xBcsu0uFfx6;
		private System.Windows.Forms.ListBox lSbsuwtpO6J;
		private System.Windows.Forms.Label KdSsubAN3vA;
		private System.Windows.Forms.TextBox JvUsCmFIAue;
		private System.Windows.Forms.Label sYPsCzTJLi6;
		private System.Windows.Forms.TextBox txtRemark;
		private System.Windows.Forms.Label yqNsCBbNESl;
		private System.Windows.Forms.ComboBox cboEntryFeeUnit;
		private System.Windows.Forms.TextBox YYesCYk3kDv;
		private System.Windows.Forms.ComboBox cboEntryPriceMode;
		/// <summary>
		/// NameComponents names Utility.ComboBoxEx fields only if that type is a Control; otherwise
		/// they keep whatever Name they already had.
		/// </summary>
		private Utility.ComboBoxEx cboEntryStyleCode;
		private Utility.ComboBoxEx cboEntryStoneCode;
		private Utility.ComboBoxEx cboEntryGoldCode;
		private Utility.ComboBoxEx cboEntryClassCode;
		private Utility.ComboBoxEx cboEntryCounter;
		private System.Windows.Forms.TextBox txtEntryAmount;
		private System.Windows.Forms.Label NKGsCLniJdM;
		private System.Windows.Forms.Label zNdsC1hIOJA;
		private System.Windows.Forms.Label WZPsCeDGGJh;
		private System.Windows.Forms.Label K5hsCkCyyl9;
		private System.Windows.Forms.Button fspsCohYWad;
		private System.Windows.Forms.TextBox txtEntryFee2;
		private System.Windows.Forms.TextBox txtEntryFee;
		private System.Windows.Forms.TextBox TEYsCG4RCSb;
		private System.Windows.Forms.TextBox txtEntryUnitFee;
		private System.Windows.Forms.Label OdisCsBCTJ6;
		private System.Windows.Forms.TextBox IjPsCwLV1uI;
		private System.Windows.Forms.Label Dk9sC0jIWig;
		private System.Windows.Forms.TextBox txtExtraWeight;
		private System.Windows.Forms.Label LnbsCxCsi5C;
		private System.Windows.Forms.TextBox txtEntryWeight;
		private System.Windows.Forms.Label YPCsC4kiPN3;
		private System.Windows.Forms.TextBox txtExtraGramPrice;
		private System.Windows.Forms.Label AgGsCllg7ch;
		private System.Windows.Forms.TextBox txtEntryGramPrice;
		private System.Windows.Forms.Label YoXsC3i6gNu;
		private System.Windows.Forms.TextBox txtFlowDiscount;
		private System.Windows.Forms.Label dsNsgmg6xK5;
		private System.Windows.Forms.TextBox aCAsgzCjXrS;
		private System.Windows.Forms.Label sGrsCTwksue;
		private System.Windows.Forms.Label Se2sCS30m4u;
		private System.Windows.Forms.Button wYMsgPeGUFL;
		private System.Windows.Forms.TextBox JxtsuGRcB7i;
		private System.Windows.Forms.Panel Ws2sgw2l5uX;
		private Axgregn6Lib.AxGRDisplayViewer iIfsusN24PE;
		private System.Windows.Forms.Button sPDsuTVjvsd;
		private System.Windows.Forms.GroupBox vJEsCaUeTyF;
		private System.Windows.Forms.Label fcNsCPLLvkf;
		private System.Windows.Forms.GroupBox MvGsCi0CjOL;
		private System.Windows.Forms.Button HuZsC6bGRmS;
		private System.Windows.Forms.Button PSssC96wnmT;
		private System.Windows.Forms.Button gVGsCNPoeYP;
		private Utility.ComboBoxEx cboPayType;
		private System.Windows.Forms.TextBox NvQsCIf3LUw;
		private System.Windows.Forms.TextBox zdfsC8wqk1a;
		private System.Windows.Forms.TextBox txtAssistantClerk;
		private System.Windows.Forms.Button btnSelectAssistantClerk;
		private System.Windows.Forms.DateTimePicker dtpSaleDate;
		private System.Windows.Forms.PictureBox PbqShopimg;
		/// <summary>
		/// As with ComboBoxEx, Utility.WaterMarkTextBox fields are named only if that type derives
		/// from Control.
		/// </summary>
		private Utility.WaterMarkTextBox txtVipCode;
		private System.Windows.Forms.ComboBox cboClerk;
		private Utility.WaterMarkTextBox txtWareCode;
		private System.Windows.Forms.ComboBox eBgsg7V0uIC;
		private System.Windows.Forms.Label AGDsgeqPDKv;
		private System.Windows.Forms.ComboBox cboEntrySaleType;
		private System.Windows.Forms.Label QmusgkiJlkR;
		private System.Windows.Forms.Label vu2sgouOnZK;
		private System.Windows.Forms.Label sZtsgDQcnEI;
		private System.Windows.Forms.Label ghrsg5sXoJZ;
		private System.Windows.Forms.TableLayoutPanel YHOsgtyX8ey;
		private System.Windows.Forms.Label JxasgqDjtPj;
		private System.Windows.Forms.Label fvlsg82GTAU;
		private System.Windows.Forms.TableLayoutPanel a9nsgJCSxE3;
		private System.Windows.Forms.Label MFUsgIvYKna;
		private System.Windows.Forms.Label fm0sgr8gvCP;
		private System.Windows.Forms.Label zQnsgHaDQSg;
		private System.Windows.Forms.Label oUMsgN2tGb7;
		private System.Windows.Forms.Label LU1sgKN5hmL;
		private System.Windows.Forms.Label haIsgAtgsh1;
		private System.Windows.Forms.Label mV6sgg69f1G;
		private System.Windows.Forms.Label ISPsgCQYgVZ;
		private System.Windows.Forms.Label fQDsguD6NtB;
		private System.Windows.Forms.Label v06sgFw4vrm;
		private System.Windows.Forms.Label X1EsgQXxBkO;
		private System.Windows.Forms.Label Mc2sgyyQpCn;
		private System.Windows.Forms.Button RGisgYnaK5G;
		private System.Windows.Forms.Button oeEsgOtUq6i;
		private System.Windows.Forms.TextBox O7asgxiC8FX;
		private System.Windows.Forms.Button tJCsJmafkjy;
		private System.Windows.Forms.Label poIsgZlhxYt;
		private System.Windows.Forms.TextBox dgDsg4K3BJg;
		private System.Windows.Forms.Label YagsgfBqqs5;
		private System.Windows.Forms.TextBox WUusglf09J7;
		private System.Windows.Forms.Label DKdsgnIX3xy;
		private System.Windows.Forms.TextBox Y5rsg3HdWn9;
		private System.Windows.Forms.Label fG6sghLqtUN;
		private System.Windows.Forms.TextBox iiZsgLWI8i1;
		private System.Windows.Forms.Label nlDsg1Ijymo;
		private System.Windows.Forms.TextBox hxusgVRG0XO;
		private System.Windows.Forms.Label krhsg04v7UC;
		private System.Windows.Forms.GroupBox MsgsCXPG0YQ;
		private System.Windows.Forms.Button hNJsuZLpHyc;
		private System.Windows.Forms.RadioButton rbAfterShiftChange;
		private System.Windows.Forms.RadioButton rbBeforeShiftChange;
		private System.Windows.Forms.CheckBox chkBackEntry;
		private System.Windows.Forms.Panel sXTsC7UDewu;
		/// <summary>
		/// Internal rather than private, so other classes in the UIForm assembly can reach the
		/// grid; BindingFlags.NonPublic still includes internal fields, so NameComponents names it
		/// too.
		/// </summary>
		internal System.Windows.Forms.DataGridView dataGridView;
		/// <summary>
		/// Grid columns are not Controls; they are named through the DataGridViewColumn branch, so
		/// each column's Name, and the key its cells are read by, matches its field name, for
		/// example Columns["warecode"] for the field warecode.
		/// </summary>
		internal System.Windows.Forms.DataGridViewTextBoxColumn rowid;
		internal System.Windows.Forms.DataGridViewTextBoxColumn warecode;
		internal System.Windows.Forms.DataGridViewTextBoxColumn warename;
		internal System.Windows.Forms.DataGridViewTextBoxColumn amount;
		internal System.Windows.Forms.DataGridViewTextBoxColumn weight;
		internal System.Windows.Forms.DataGridViewTextBoxColumn salegoldprice;
		internal System.Windows.Forms.DataGridViewTextBoxColumn fcsaleprice;
		internal System.Windows.Forms.DataGridViewTextBoxColumn fee;
		internal System.Windows.Forms.DataGridViewTextBoxColumn fee2;
		internal System.Windows.Forms.DataGridViewTextBoxColumn salepriceone;
		internal System.Windows.Forms.DataGridViewTextBoxColumn rate;
		internal System.Windows.Forms.DataGridViewTextBoxColumn realmoney;
		internal System.Windows.Forms.DataGridViewTextBoxColumn salepricemodename;
		internal System.Windows.Forms.DataGridViewTextBoxColumn saletype;
		internal System.Windows.Forms.DataGridViewTextBoxColumn waretype;
		internal System.Windows.Forms.DataGridViewTextBoxColumn countername;
		internal System.Windows.Forms.DataGridViewTextBoxColumn salepricemode;
		internal System.Windows.Forms.DataGridViewTextBoxColumn costfeeunit;
		internal System.Windows.Forms.DataGridViewTextBoxColumn salefeeunit;
		internal System.Windows.Forms.DataGridViewTextBoxColumn classcode;
		internal System.Windows.Forms.DataGridViewTextBoxColumn oldamount;
		internal System.Windows.Forms.DataGridViewTextBoxColumn oldweight;
		internal System.Windows.Forms.DataGridViewTextBoxColumn oldgoldprice;
		internal System.Windows.Forms.DataGridViewTextBoxColumn oldfee;
		internal System.Windows.Forms.DataGridViewTextBoxColumn oldfee2;
		internal System.Windows.Forms.DataGridViewTextBoxColumn waretypecode;
		internal System.Windows.Forms.DataGridViewTextBoxColumn multiflag;
		internal System.Windows.Forms.DataGridViewTextBoxColumn goldcode;
		internal System.Windows.Forms.DataGridViewTextBoxColumn stonecode;
		internal System.Windows.Forms.DataGridViewTextBoxColumn stylecode;
		internal System.Windows.Forms.DataGridViewTextBoxColumn brandcode;
		internal System.Windows.Forms.DataGridViewTextBoxColumn salecost;
		internal System.Windows.Forms.DataGridViewTextBoxColumn remark;
		internal System.Windows.Forms.DataGridViewTextBoxColumn oldfcsaleprice;
		internal System.Windows.Forms.DataGridViewTextBoxColumn leftweightflag;
		internal System.Windows.Forms.DataGridViewTextBoxColumn billnum;
		internal System.Windows.Forms.DataGridViewTextBoxColumn cxcode;
		internal System.Windows.Forms.DataGridViewTextBoxColumn cxname;
		internal System.Windows.Forms.DataGridViewTextBoxColumn cxoffprice;
		internal System.Windows.Forms.DataGridViewTextBoxColumn cxnum;
		internal System.Windows.Forms.DataGridViewTextBoxColumn imagesavepath;
		internal System.Windows.Forms.DataGridViewTextBoxColumn qkmoney;
		internal System.Windows.Forms.DataGridViewTextBoxColumn lostrate;
		internal System.Windows.Forms.DataGridViewTextBoxColumn totalotherprice;
		private System.Windows.Forms.Panel lSYsgS3063w;
		private System.Windows.Forms.Label Dc2sgshFjYh;
		private System.Windows.Forms.Label ixWsgbCett7;
		private System.Windows.Forms.Label jHisgGdTADa;
		private System.Windows.Forms.Panel j14sCWQ9imn;
		private System.Windows.Forms.Button nLCsu3VDObt;
		private System.Windows.Forms.Button IPpsuSrlb3A;
		/// <summary>
		/// ContextMenuStrip derives from ToolStrip and therefore from Control, so it takes its
		/// field name through the Control branch.
		/// </summary>
		private System.Windows.Forms.ContextMenuStrip kResufPyEuM;
		/// <summary>
		/// Menu items are ToolStripItems, not Controls, so they are reached through the third
		/// branch and also take their field names.
		/// </summary>
		private System.Windows.Forms.ToolStripMenuItem PNSsulis6M8;
		private System.Windows.Forms.ToolStripMenuItem f2IsunUbcj3;

		/// <summary>
		/// Designer construction comes first, so NameComponents sees objects that have already been
		/// created.
		/// </summary>
		public Form_商品销售()
		{
			InitializeComponent();
			// This call must stay after InitializeComponent: before it every field is null, null
			// fails each type test, and nothing would be named.
			NameComponents();
		}

		/// <summary>
		/// 组件名称取其字段名（设计器的约定）：明细列按名称写入单据 XML
		/// </summary>
		private void NameComponents()
		{
			// DeclaredOnly limits the scan to fields declared on Form_商品销售 itself, across all of
			// its partial files, and skips those inherited from Form; Instance and NonPublic take
			// in private and internal fields but no public or static ones.
			foreach (FieldInfo f in typeof(Form_商品销售).GetFields(BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
			{
				// Reads the object each field currently refers to; a field the designer left null
				// gives null and is skipped.
				object c = f.GetValue(this);
				// A Name already set by InitializeComponent is kept; only empty names are filled
				// in, so designer names are never overwritten.
				if (c is Control && string.IsNullOrEmpty(((Control)c).Name))
					((Control)c).Name = f.Name;
				else if (c is DataGridViewColumn && string.IsNullOrEmpty(((DataGridViewColumn)c).Name))
					((DataGridViewColumn)c).Name = f.Name;
				else if (c is ToolStripItem && string.IsNullOrEmpty(((ToolStripItem)c).Name))
					((ToolStripItem)c).Name = f.Name;
			}
		}
	}
}
