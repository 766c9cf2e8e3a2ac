/*
 * Wraps one SqlConnection per instance to run SQL text and stored procedures, returning DataSets,
 * a DataTable, a reader or affected-row counts. Each method opens the shared connection when it is
 * null or closed, and builds a fresh command for its call. BeginTrans stores a transaction in
 * ObjTransaction. While it is set, the methods that attach it to their command leave the
 * connection open, so several calls share one transaction until CommitTrans or RollbackTransaction
 * disposes it and closes the connection. The select methods close the connection when they finish,
 * whether or not a transaction is set.
 */
using System;
using System.Collections;
using System.Data;
using System.Data.SqlClient;

public class SqlHelpe
{
    #region Variables for Connection
    /// <summary>
    /// Shared by every method; when it is null or closed, the next call opens a new connection
    /// through OpenConnection.
    /// </summary>
    private SqlConnection ObjSqlConnection;
    private SqlCommand ObjSqlCommand = new SqlCommand();
    private DataSet ObjDataSet = new DataSet();
    private SqlDataAdapter ObjSqlDataAdapter = new SqlDataAdapter();
    private SqlDataReader objDR;
    /// <summary>
    /// Set only between BeginTrans and CommitTrans or RollbackTransaction. Methods that find it set
    /// keep the connection open instead of closing it.
    /// </summary>
    private SqlTransaction ObjTransaction = null;
    private string connectionString = string.Empty;
    #endregion Variables

	#region Constructors

	    public SqlHelpe(string sConnectionString)
		{
            connectionString = sConnectionString;
        }

	    /// <summary>
	    /// On finalization, closes the shared connection if one is still set and open.
	    /// </summary>
	    ~SqlHelpe()
		{
            CloseConnection();
		}
	#endregion Constructor

    #region Properties


        /// <summary>
        /// Setting this does not affect a connection that is already open, because OpenConnection
        /// reads the string only when it creates the next connection.
        /// </summary>
        public string ConnectionString
        {
            get
            {
                return connectionString;
            }
            set
            {
                connectionString = value;
            }
        }

	#endregion Properties

    #region Local Methods

		/// <summary>
		/// Open database connection
		/// </summary>
		private void OpenConnection()
		{
            try
            {
                // Each call builds a new connection and overwrites the field. Callers invoke this
                // only after finding the field null or closed, so an open connection is not
                // replaced.
                ObjSqlConnection = new SqlConnection();
                ObjSqlConnection.ConnectionString = connectionString;
                ObjSqlConnection.Open();
            }
            catch (Exception e)
            {
                throw e;
            }
		}
		/// <summary>
		/// Close database connection
		/// </summary>
		private void CloseConnection()
		{

            try
            {
                if (ObjSqlConnection != null)
                {
                    if (ObjSqlConnection.State == ConnectionState.Open)
                    {
                        ObjSqlConnection.Close();
                    }
                }
                // Cleared even when the state was not Open, for example Broken, so the next call's
                // null check creates a fresh connection.
                ObjSqlConnection = null;
            }
            catch (SqlException SQLException)
            {
                throw SQLException;
            }
            catch (Exception e)
            {
                throw e;
            }

		}

	#endregion

	#region Interface Methods

	/// <summary>
	/// Run the simple query passed
	/// </summary>
	/// <param name="sSql">Query</param>
	public DataSet RunSelectQuery(string sSql)
	{
        try
        {
            // Runs sSql as plain text, with no parameters and no transaction attached.
            if (ObjSqlConnection == null || ObjSqlConnection.State == ConnectionState.Closed)
                OpenConnection();
            DataSet ds = new DataSet();

            ObjSqlCommand = new SqlCommand();
            ObjSqlCommand.CommandType = CommandType.Text;
            ObjSqlCommand.CommandText = sSql;
            ObjSqlCommand.Connection = ObjSqlConnection;
            ObjSqlDataAdapter = new SqlDataAdapter();
            ObjSqlDataAdapter.SelectCommand = ObjSqlCommand;
            // Fill adds one DataTable per result set, so a batch of two SELECT statements yields
            // Tables[0] and Tables[1].
            ObjSqlDataAdapter.Fill(ds);


            return ds;
        }
        catch (SqlException SQLException)
        {
            throw SQLException;
        }
        catch (Exception e)
        {
            throw e;
        }
        finally
        {
            // Closes on every exit without checking ObjTransaction.
            CloseConnection();
        }
	}

    /// <summary>
    /// Execute the simple query passed 
    /// </summary>
    /// <param name="SelectQuery">Query</param>
    public DataTable GetDataTable(string SelectQuery)
    {
        try
        {
            if (ObjSqlConnection == null || ObjSqlConnection.State == ConnectionState.Closed)
                OpenConnection();
            DataSet ds = new DataSet();

            ObjSqlCommand = new SqlCommand();
            ObjSqlCommand.CommandType = CommandType.Text;
            ObjSqlCommand.CommandText = SelectQuery;
            ObjSqlCommand.Connection = ObjSqlConnection;
            ObjSqlDataAdapter = new SqlDataAdapter();
            ObjSqlDataAdapter.SelectCommand = ObjSqlCommand;
            ObjSqlDataAdapter.Fill(ds);


            // Only the first result set is returned. If the text produces no result set, the
            // Tables indexer throws.
            return ds.Tables[0];
        }
        catch (SqlException SQLException)
        {
            throw SQLException;
        }
        catch (Exception e)
        {
            throw e;
        }
        finally
        {
            CloseConnection();
        }
    }
    /// <summary>
    /// Run the transsaction passed and return numbers of rows affacted
    /// </summary>
    /// <param name="sSql">Query</param>
    public int RunTransactionQuery(string sSql)
    {
        try
        {
            int iNumRows;
            if (ObjSqlConnection == null || ObjSqlConnection.State == ConnectionState.Closed)
                OpenConnection();

            ObjSqlCommand = new SqlCommand();
            ObjSqlCommand.CommandText = sSql;
            ObjSqlCommand.Connection = ObjSqlConnection;
            ObjSqlCommand.CommandType = CommandType.Text;
            // Attaches the stored transaction, or null when none is open, so the statement runs
            // inside it.
            ObjSqlCommand.Transaction = ObjTransaction;

          if ( ObjSqlConnection.State == ConnectionState.Closed)
                ObjSqlConnection.Open();
            // ExecuteNonQuery returns the number of rows changed by INSERT, UPDATE or DELETE, and
            // -1 for other statements such as a plain SELECT.
            iNumRows = ObjSqlCommand.ExecuteNonQuery();


            // Outside a transaction, the connection is closed here and again in finally. The
            // second close does nothing because CloseConnection skips a null connection.
            if (ObjTransaction == null)
                CloseConnection();
            return iNumRows;

        }
        catch (SqlException SqlException)
        {
            throw SqlException;
        }
        catch (Exception e)
        {
            throw e;
        }
        finally
        {
            if (ObjTransaction == null)
                CloseConnection();
        }
    }

	/// <summary>
	/// Run the SP passed with parameters and executed as a transaction
	/// </summary>
	/// <param name="sProcName">SP Name</param>
	/// <param name="oParameterList">Parameter List</param>
	public DataSet RunTransactionSPWithSelect(string sProcName, SqlParameter[] oParameterList)
	{
        try
        {
            if (ObjSqlConnection == null || ObjSqlConnection.State == ConnectionState.Closed)
                OpenConnection();
            // A null oParameterList throws here, after the connection is already open; finally
            // then closes it if no transaction is set.
            IEnumerator oParams = oParameterList.GetEnumerator();
            DataSet ds = new DataSet();

            ObjSqlCommand = new SqlCommand();
            ObjSqlCommand.Connection = ObjSqlConnection;
            ObjSqlCommand.CommandText = sProcName;
            ObjSqlCommand.CommandType = CommandType.StoredProcedure;
            ObjSqlCommand.Transaction = ObjTransaction;
            while (oParams.MoveNext())
            {
                try
                {
                    // A SqlParameter can belong to only one command's collection. If the same
                    // parameter objects are passed again while an earlier command still holds
                    // them, Add throws.
                    ObjSqlCommand.Parameters.Add((SqlParameter)oParams.Current);
                }
                catch (Exception e)
                {
                    throw e;
                }

            }

            ObjSqlDataAdapter = new SqlDataAdapter();
            ObjSqlDataAdapter.SelectCommand = ObjSqlCommand;
            // With a transaction open, Fill runs the procedure inside it, so it sees rows that the
            // transaction changed but has not yet committed.
            ObjSqlDataAdapter.Fill(ds);
            return ds;
        }
        catch (SqlException SQLException)
        {
            throw SQLException;
        }
        catch (Exception e)
        {
            throw e;
        }
        finally
        {
            // During a transaction the connection stays open, so CommitTrans or
            // RollbackTransaction can still act on it.
            if (ObjTransaction == null)
                CloseConnection();
        }
	}


	/// <summary>
	/// Execute the SP passed with parameters and return the selected data
	/// </summary>
	/// <param name="sProcName">SP Name</param>
	/// <param name="oParameterList">Parameter List</param>
	public DataSet RunSelectSP(string sProcName, SqlParameter[] oParameterList)
	{
        try
        {
            if (ObjSqlConnection == null || ObjSqlConnection.State == ConnectionState.Closed)
                OpenConnection();

            IEnumerator oParams = oParameterList.GetEnumerator();
            DataSet ds = new DataSet();

            // No transaction is attached here, and finally closes the connection regardless of
            // ObjTransaction.
            ObjSqlCommand = new SqlCommand();
            ObjSqlCommand.Connection = ObjSqlConnection;
            ObjSqlCommand.CommandText = sProcName;
            ObjSqlCommand.CommandType = CommandType.StoredProcedure;
            while (oParams.MoveNext())
            {
                try
                {
                    ObjSqlCommand.Parameters.Add((SqlParameter)oParams.Current);
                }
                catch (Exception e)
                {
                    throw e;
                }

            }

            ObjSqlDataAdapter = new SqlDataAdapter();
            ObjSqlDataAdapter.SelectCommand = ObjSqlCommand;
            ObjSqlDataAdapter.Fill(ds);


            return ds;
        }
        catch (SqlException SQLException)
        {
            throw SQLException;
        }
        catch (Exception e)
        {
            throw e;
        }
        finally
        {
            CloseConnection();
        }
	}

    /// <summary>
    /// Execute the SP without parameters passed
    /// </summary>
    /// <param name="sProcName">SP Name</param>
    public DataSet RunSelectSP(string sProcName)
    {
        try
        {
            if (ObjSqlConnection == null || ObjSqlConnection.State == ConnectionState.Closed)
                OpenConnection();
            // Works like the overload that takes parameters but adds none, so the procedure can
            // have no required parameters.
            DataSet ds = new DataSet();

            ObjSqlCommand = new SqlCommand();
            ObjSqlCommand.Connection = ObjSqlConnection;
            ObjSqlCommand.CommandText = sProcName;
            ObjSqlCommand.CommandType = CommandType.StoredProcedure;


            ObjSqlDataAdapter = new SqlDataAdapter();
            ObjSqlDataAdapter.SelectCommand = ObjSqlCommand;
            ObjSqlDataAdapter.Fill(ds);


            return ds;
        }
        catch (SqlException SQLException)
        {
            throw SQLException;
        }
        catch (Exception e)
        {
            throw e;
        }
        finally
        {
            CloseConnection();
        }
    }

    /// <summary>
    /// Run the SP passed with parameters and executed as a transaction
    /// </summary>
    /// <param name="sProcName">SP Name</param>
    /// <param name="oParameterList">Parameter List</param>
    public string RunTransactionSP(string sProcName, SqlParameter[] oParameterList)
	{
		// Taken before the try block, so a null oParameterList throws before any connection is
		// opened.
		IEnumerator myEnumerator = oParameterList.GetEnumerator();
        try
        {
            if (ObjSqlConnection == null || ObjSqlConnection.State == ConnectionState.Closed)
                OpenConnection();
            ObjSqlCommand = new SqlCommand();
            ObjSqlCommand.Connection = ObjSqlConnection;
            // CommandTimeout is in seconds. Only this overload changes it; the other overload
            // keeps the provider default.
            ObjSqlCommand.CommandTimeout = 10800000;
            ObjSqlCommand.CommandText = sProcName;
            ObjSqlCommand.CommandType = CommandType.StoredProcedure;
            ObjSqlCommand.Transaction = ObjTransaction;

            while (myEnumerator.MoveNext())
            {
                ObjSqlCommand.Parameters.Add((SqlParameter)myEnumerator.Current);
            }

            int iNumRows = ObjSqlCommand.ExecuteNonQuery();
            // The count is returned as text. A procedure that sets NOCOUNT ON yields "-1".
            return iNumRows.ToString();
        }
        catch (SqlException SQLException)
        {
            throw SQLException;
        }
        catch (Exception e)
        {
            throw e;
        }
        finally
        {
            if (ObjTransaction == null)
                CloseConnection();
        }
	}

    /// <summary>
    /// Run the SP passed without parameters and executed as a transaction
    /// </summary>
    /// <param name="sProcName">SP Name</param>
    public string RunTransactionSP(string sProcName)
    {
        try
        {
            if (ObjSqlConnection == null || ObjSqlConnection.State == ConnectionState.Closed)
                OpenConnection();
            ObjSqlCommand = new SqlCommand();
            ObjSqlCommand.Connection = ObjSqlConnection;
            ObjSqlCommand.CommandText = sProcName;
            ObjSqlCommand.CommandType = CommandType.StoredProcedure;
            ObjSqlCommand.Transaction = ObjTransaction;

            // Runs with the default command timeout, unlike the overload that takes parameters.
            int iNumRows = ObjSqlCommand.ExecuteNonQuery();
            return iNumRows.ToString();
        }
        catch (SqlException SQLException)
        {
            throw SQLException;
        }
        catch (Exception e)
        {
            throw e;
        }
        finally
        {
            if (ObjTransaction == null)
                CloseConnection();
        }
    }


    /// <summary>
    /// Starts a transaction at the given isolation level on the shared connection, opening it if
    /// needed, and stores it for the transaction-aware methods to attach.
    /// </summary>
    public void BeginTrans(IsolationLevel _IsolationLevel)
	{
        try
        {
            if (ObjSqlConnection == null || ObjSqlConnection.State == ConnectionState.Closed)
                OpenConnection();
            // Fails if a transaction is already open on this connection, because SqlConnection
            // does not support parallel transactions.
            ObjTransaction = ObjSqlConnection.BeginTransaction(_IsolationLevel);
        }
        catch (Exception e)
        {
            throw e;
        }
	}
    public void BeginTrans()
    {
        try
        {
            if (ObjSqlConnection == null || ObjSqlConnection.State == ConnectionState.Closed)
                OpenConnection();
            // Uses the connection's default isolation level, which is ReadCommitted on SQL Server.
            ObjTransaction = ObjSqlConnection.BeginTransaction();
        }
        catch (Exception e)
        {
            throw e;
        }
    }
	public void RollbackTransaction()
	{
        try
        {
            // Without a prior BeginTrans, ObjTransaction is null here and again in finally, so the
            // call ends in a NullReferenceException.
            ObjTransaction.Rollback();
        }
        catch (Exception e)
        {
            throw e;
        }
        finally
        {
            // Dispose, clearing and closing run even when Rollback throws, so the instance returns
            // to the no-transaction state.
            ObjTransaction.Dispose();
            ObjTransaction = null;
            CloseConnection();
        }
	}
	public void CommitTrans()
	{
        try
        {
            ObjTransaction.Commit();
        }
        catch (Exception e)
        {
            throw e;
        }
        finally
        {
            // Runs even if Commit throws, so after a failed commit the helper holds no transaction
            // and the connection is closed.
            ObjTransaction.Dispose();
            ObjTransaction = null;
            CloseConnection();
        }
	}


	public SqlDataReader RunQuery(string sSql)
	{
        try
        {
            if (ObjSqlConnection == null || ObjSqlConnection.State == ConnectionState.Closed)
                OpenConnection();

            ObjSqlCommand = new SqlCommand();
            ObjSqlCommand.CommandType = CommandType.Text;
            ObjSqlCommand.CommandText = sSql;
            ObjSqlCommand.Connection = ObjSqlConnection;
            // CommandBehavior.CloseConnection ties the connection to the reader: closing the
            // returned reader closes the connection, so the caller must close it. The field still
            // refers to that connection, and the next call finds it closed and opens a new one.
            SqlDataReader Dr = ObjSqlCommand.ExecuteReader(CommandBehavior.CloseConnection);

            return Dr;
        }
        catch (SqlException SQLException)
        {
            // When the call fails, no reader exists to close the connection, so it is closed here
            // before rethrowing.
            CloseConnection();
            throw SQLException;
        }
        catch (Exception e)
        {
            CloseConnection();
            throw e;
        }
    }
    /// <summary>
    /// Execute the simple query passed 
    /// </summary>
    /// <param name="sSql">Query</param>
    public DataSet ExecuteSelectQuery(string sSql)
    {
        // Same steps as RunSelectQuery: a text query with no transaction, and the connection
        // closed on every exit.
        try
        {
            if (ObjSqlConnection == null || ObjSqlConnection.State == ConnectionState.Closed)
                OpenConnection();
            DataSet ds = new DataSet();

            ObjSqlCommand = new SqlCommand();
            ObjSqlCommand.CommandType = CommandType.Text;
            ObjSqlCommand.CommandText = sSql;
            ObjSqlCommand.Connection = ObjSqlConnection;
            ObjSqlDataAdapter = new SqlDataAdapter();
            ObjSqlDataAdapter.SelectCommand = ObjSqlCommand;
            ObjSqlDataAdapter.Fill(ds);


            return ds;
        }
        catch (SqlException SQLException)
        {
            throw SQLException;
        }
        catch (Exception e)
        {
            throw e;
        }
        finally
        {
            CloseConnection();
        }
    }
	#endregion

}
