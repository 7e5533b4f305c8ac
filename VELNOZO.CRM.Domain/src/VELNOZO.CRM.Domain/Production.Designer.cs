//------------------------------------------------------------------------------
// Typed data tables and table adapters of the Production data set, in the form the
// Visual Studio data set generator gives them, kept to the tables, columns and queries
// that the callers use (DomainModelService, ExportController).
// The connection string is the "bratevia" entry of the application's configuration.
//------------------------------------------------------------------------------

namespace VELNOZO.CRM.Domain.Production
{
    using System;
    using System.Data;

    /// <summary>Clients (contactdetails) exported as a mailing list.</summary>
    public partial class contactdetailsDataTable : DataTable
    {
        private DataColumn columnid;
        private DataColumn columncompanyname;
        private DataColumn columncontactname;
        private DataColumn columnemail;
        private DataColumn columnemail2;

        public contactdetailsDataTable()
        {
            this.TableName = "contactdetails";
            this.InitClass();
        }

        public DataColumn idColumn { get { return this.columnid; } }
        public DataColumn companynameColumn { get { return this.columncompanyname; } }
        public DataColumn contactnameColumn { get { return this.columncontactname; } }
        public DataColumn emailColumn { get { return this.columnemail; } }
        public DataColumn email2Column { get { return this.columnemail2; } }

        public int Count { get { return this.Rows.Count; } }

        public contactdetailsRow this[int index] { get { return (contactdetailsRow)this.Rows[index]; } }

        protected override DataTable CreateInstance() { return new contactdetailsDataTable(); }

        protected override Type GetRowType() { return typeof(contactdetailsRow); }

        protected override DataRow NewRowFromBuilder(DataRowBuilder builder) { return new contactdetailsRow(builder); }

        private void InitClass()
        {
            this.columnid = new DataColumn("id", typeof(int));
            this.Columns.Add(this.columnid);
            this.columncompanyname = new DataColumn("companyname", typeof(string));
            this.Columns.Add(this.columncompanyname);
            this.columncontactname = new DataColumn("contactname", typeof(string));
            this.Columns.Add(this.columncontactname);
            this.columnemail = new DataColumn("email", typeof(string));
            this.Columns.Add(this.columnemail);
            this.columnemail2 = new DataColumn("email2", typeof(string));
            this.Columns.Add(this.columnemail2);
        }
    }

    public partial class contactdetailsRow : DataRow
    {
        private readonly contactdetailsDataTable tablecontactdetails;

        internal contactdetailsRow(DataRowBuilder rb) : base(rb)
        {
            this.tablecontactdetails = (contactdetailsDataTable)this.Table;
        }

        public int id
        {
            get { return (int)this[this.tablecontactdetails.idColumn]; }
            set { this[this.tablecontactdetails.idColumn] = value; }
        }

        public string companyname
        {
            get { return this.IsNull(this.tablecontactdetails.companynameColumn) ? null : (string)this[this.tablecontactdetails.companynameColumn]; }
            set { this[this.tablecontactdetails.companynameColumn] = value; }
        }

        public string contactname
        {
            get { return this.IsNull(this.tablecontactdetails.contactnameColumn) ? null : (string)this[this.tablecontactdetails.contactnameColumn]; }
            set { this[this.tablecontactdetails.contactnameColumn] = value; }
        }

        public string email
        {
            get { return this.IsNull(this.tablecontactdetails.emailColumn) ? null : (string)this[this.tablecontactdetails.emailColumn]; }
            set { this[this.tablecontactdetails.emailColumn] = value; }
        }

        public string email2
        {
            get { return this.IsNull(this.tablecontactdetails.email2Column) ? null : (string)this[this.tablecontactdetails.email2Column]; }
            set { this[this.tablecontactdetails.email2Column] = value; }
        }
    }

    /// <summary>The tax code (release_day: GST / HST) of the release a sale is booked in.</summary>
    public partial class releasescheduleDataTable : DataTable
    {
        private DataColumn columnrelease_day;

        public releasescheduleDataTable()
        {
            this.TableName = "releaseschedule";
            this.columnrelease_day = new DataColumn("release_day", typeof(string));
            this.Columns.Add(this.columnrelease_day);
        }

        public DataColumn release_dayColumn { get { return this.columnrelease_day; } }

        public int Count { get { return this.Rows.Count; } }

        public DataRow this[int index] { get { return this.Rows[index]; } }

        protected override DataTable CreateInstance() { return new releasescheduleDataTable(); }
    }

    /// <summary>The production grid of one release (stored procedure ViewProductionData).</summary>
    public partial class ProductionDataDataTable : DataTable
    {
        public ProductionDataDataTable()
        {
            this.TableName = "ProductionData";
        }

        protected override DataTable CreateInstance() { return new ProductionDataDataTable(); }
    }
}

namespace VELNOZO.CRM.Domain.ProductionTableAdapters
{
    using System.Configuration;
    using System.Data;
    using System.Data.SqlClient;
    using VELNOZO.CRM.Domain.Production;

    /// <summary>Base of the Production table adapters: the connection, read from the configuration.</summary>
    public abstract class ProductionTableAdapterBase : System.ComponentModel.Component
    {
        /// <summary>Name of the connection string (App.config, connectionStrings) the adapters open.</summary>
        public const string ConnectionStringName = "bratevia";

        private SqlConnection _connection;

        public SqlConnection Connection
        {
            get
            {
                if (this._connection == null)
                {
                    ConnectionStringSettings setting = ConfigurationManager.ConnectionStrings[ConnectionStringName];
                    this._connection = new SqlConnection(setting == null ? null : setting.ConnectionString);
                }
                return this._connection;
            }
            set { this._connection = value; }
        }

        protected int Fill(DataTable dataTable, string commandText, CommandType commandType, params SqlParameter[] parameters)
        {
            SqlCommand command = new SqlCommand(commandText, this.Connection) { CommandType = commandType };
            command.Parameters.AddRange(parameters);
            using (SqlDataAdapter adapter = new SqlDataAdapter(command))
            {
                dataTable.Clear();
                return adapter.Fill(dataTable);
            }
        }

        protected int ExecuteNonQuery(string commandText, params SqlParameter[] parameters)
        {
            SqlCommand command = new SqlCommand(commandText, this.Connection);
            command.Parameters.AddRange(parameters);
            ConnectionState previousConnectionState = command.Connection.State;
            if ((command.Connection.State & ConnectionState.Open) != ConnectionState.Open)
            {
                command.Connection.Open();
            }
            try
            {
                return command.ExecuteNonQuery();
            }
            finally
            {
                if (previousConnectionState == ConnectionState.Closed)
                {
                    command.Connection.Close();
                }
            }
        }

        protected static SqlParameter Value(string name, object value)
        {
            return new SqlParameter(name, value ?? System.DBNull.Value);
        }
    }

    public partial class releasescheduleTableAdapter : ProductionTableAdapterBase
    {
        /// <summary>Fills the tax code of the release that sale <paramref name="salesId"/> is booked in.</summary>
        public virtual int Fill(releasescheduleDataTable dataTable, int salesId)
        {
            return this.Fill(dataTable, "SELECT rs.release_day FROM releaseschedule rs INNER JOIN salesdetails sd ON sd.release_id = rs.id WHERE sd.id = @salesId",
                CommandType.Text, Value("@salesId", salesId));
        }
    }

    public partial class ProductionDataTableAdapter : ProductionTableAdapterBase
    {
        public virtual int GetAllProductionDataByRelease(ProductionDataDataTable dataTable, int releaseid)
        {
            return this.Fill(dataTable, "ViewProductionData", CommandType.StoredProcedure, Value("@releaseid", releaseid));
        }
    }

    /// <summary>Art-in / proof / sign-off / file name of a production row, or of all the client's rows of the same mailing ("all areas").</summary>
    public partial class productionTableAdapter : ProductionTableAdapterBase
    {
        private const string AllAreas = @" WHERE id IN (SELECT p.id FROM salesheader sh
INNER JOIN salesdetails sd ON sh.id = sd.salesheader_id
INNER JOIN production p ON p.salesdetail_id = sd.id
INNER JOIN releaseschedule rs ON rs.id = sd.release_id
WHERE rs.mailinggroup = (SELECT rs2.mailinggroup FROM production p2 INNER JOIN salesdetails sd2 ON sd2.id = p2.salesdetail_id INNER JOIN releaseschedule rs2 ON rs2.id = sd2.release_id WHERE p2.id = @id)
AND sh.lead_id = (SELECT sh3.lead_id FROM production p3 INNER JOIN salesdetails sd3 ON sd3.id = p3.salesdetail_id INNER JOIN salesheader sh3 ON sh3.id = sd3.salesheader_id WHERE p3.id = @id))";

        private const string ThisArea = " WHERE id = @id";

        public virtual int UpdateArtIn(string art_in, int id)
        {
            return this.ExecuteNonQuery("UPDATE production SET art_in = @art_in" + ThisArea, Value("@art_in", art_in), Value("@id", id));
        }

        public virtual int UpdateArtInAllArea(string art_in, int id)
        {
            return this.ExecuteNonQuery("UPDATE production SET art_in = @art_in" + AllAreas, Value("@art_in", art_in), Value("@id", id));
        }

        public virtual int UpdateProof(string proof, int id)
        {
            return this.ExecuteNonQuery("UPDATE production SET proof = @proof" + ThisArea, Value("@proof", proof), Value("@id", id));
        }

        public virtual int UpdateProofAllAreas(string proof, int id)
        {
            return this.ExecuteNonQuery("UPDATE production SET proof = @proof" + AllAreas, Value("@proof", proof), Value("@id", id));
        }

        public virtual int UpdateSignOff(string art_so, string artso_method, int id)
        {
            return this.ExecuteNonQuery("UPDATE production SET art_so = @art_so, artso_method = @artso_method" + ThisArea,
                Value("@art_so", art_so), Value("@artso_method", artso_method), Value("@id", id));
        }

        public virtual int UpdateSignOffAllArea(string art_so, string artso_method, int id)
        {
            return this.ExecuteNonQuery("UPDATE production SET art_so = @art_so, artso_method = @artso_method" + AllAreas,
                Value("@art_so", art_so), Value("@artso_method", artso_method), Value("@id", id));
        }

        public virtual int UpdateArtStatusAll(string date, string artso_method, int id)
        {
            return this.ExecuteNonQuery("UPDATE production SET art_in = @date, proof = @date, art_so = @date, artso_method = @artso_method" + ThisArea,
                Value("@date", date), Value("@artso_method", artso_method), Value("@id", id));
        }

        public virtual int UpdateArtStatusAllAreaFull(string date, string artso_method, int id)
        {
            return this.ExecuteNonQuery("UPDATE production SET art_in = @date, proof = @date, art_so = @date, artso_method = @artso_method" + AllAreas,
                Value("@date", date), Value("@artso_method", artso_method), Value("@id", id));
        }

        public virtual int UpdateFileName(string file_name, int id)
        {
            return this.ExecuteNonQuery("UPDATE production SET file_name = @file_name" + ThisArea, Value("@file_name", file_name), Value("@id", id));
        }

        public virtual int UpdateFileNameAllArea(string file_name, int id)
        {
            return this.ExecuteNonQuery("UPDATE production SET file_name = @file_name" + AllAreas, Value("@file_name", file_name), Value("@id", id));
        }
    }
}
