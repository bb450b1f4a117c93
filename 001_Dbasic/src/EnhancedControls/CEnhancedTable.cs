/*
 * DataGrid bound to its own DataTable. The name given to the constructor becomes both the table
 * name and the table style's MappingName, and propColor reads and writes BackColor.
 */
using System;
using System.Data;
using System.Drawing;
using System.Windows.Forms;

namespace Dbasic.EnhancedControls
{
    public class CEnhancedTable : DataGrid, IEnhancedControl
	{
		public string name;
		public DataTable dataTable;
        private DataGridTableStyle dgts = new DataGridTableStyle();

		public CEnhancedTable(String myName) : base()
		{
			this.name = myName;
            this.RowHeadersVisible = false;
			this.dataTable = new DataTable(this.name);
			this.dataTable.Locale = Dbasic.CRunner.cul;
			// DataGrid applies a table style only when MappingName equals the bound table's
			// TableName, and both come from this name.
			this.dgts.MappingName = this.name;

			// Add the table style to the TableStyles collection.
			this.TableStyles.Add(dgts);

			// Bind the CEnhancedTable to the DataTable.
			this.DataSource = this.dataTable;
		}

		#region Implementation of IEnhancedControl

		public string propName
		{
			get { return name; }
		}

		public Color propColor
		{
			get { return BackColor; }
            set { BackColor = value; }
		}

		#endregion

        protected override void Dispose(bool disposing)
        {
            try
            {
                // The binding is cleared before the base disposal, and any exception raised during
                // disposal is discarded.
                if (this != null) this.DataSource = null;
                base.Dispose(disposing);
            }
            catch { }
        }
    }
}
