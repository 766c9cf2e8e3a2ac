/*
 * Declares a data-access contract for running SQL text or stored procedures, returning a DataSet,
 * an affected-row count or a count as text, and for beginning, committing or rolling back a
 * transaction.
 */
using System.Data;
using System.Data.SqlClient;

	public interface ISQLDataAccess
	{
        #region Interface Methods
        DataSet RunSelectQuery(string sSql);
        int RunTransactionQuery(string sSql);
        DataSet RunSelectSP(string sProcName, SqlParameter[] oParameterList);
        DataSet RunSelectSP(string sProcName);
        DataSet RunTransactionSPWithSelect(string sProcName, SqlParameter[] oParameterList);
        string RunTransactionSP(string sProcName, SqlParameter[] oParameterList);
        string RunTransactionSP(string sProcName);
        void BeginTrans();
        void CommitTrans();
        void RollbackTransaction();

        #endregion
    }
