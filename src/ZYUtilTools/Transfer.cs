/*
 * Holds one connection and transaction that are opened together on the first CreateCommand and
 * shared by every command handed out after; ExecuteAll commits, RollbackTran rolls back, and both
 * then Close, after which the next CreateCommand opens a fresh connection and transaction.
 */
using System.Configuration;
using System.Data.Common;

namespace ZYUtilTools
{
    /// <summary>
    /// 事务：一个打开的数据库事务
    /// </summary>
    public interface ITransfer
    {
        void ExecuteAll();
        void RollbackTran();
        void Close();
    }

    /// <summary>
    /// 事务：所有用它的DAL调用立即在同一事务中执行，ExecuteAll提交，RollbackTran回滚
    /// </summary>
    public class Transfer : ITransfer
    {
        private DbConnection connection;
        private DbTransaction transaction;

        /// <summary>
        /// 在事务中创建命令（第一次调用时打开连接并开始事务）
        /// </summary>
        public DbCommand CreateCommand()
        {
            // Only the connection is tested, since both fields are set here and cleared together
            // in Close.
            if (connection == null)
            {
                connection = OpenConnection();
                transaction = connection.BeginTransaction();
            }
            DbCommand command = connection.CreateCommand();
            command.Transaction = transaction;
            return command;
        }

        public void ExecuteAll()
        {
            // With no command ever created there is nothing to commit and only Close runs.
            if (transaction != null) transaction.Commit();
            Close();
        }

        public void RollbackTran()
        {
            if (transaction != null) transaction.Rollback();
            Close();
        }

        public void Close()
        {
            transaction = null;
            if (connection != null) connection.Close();
            connection = null;
        }

        /// <summary>
        /// 按Web.config的连接字符串“ZYOA”及其提供程序打开连接
        /// </summary>
        public static DbConnection OpenConnection()
        {
            // A missing ZYOA entry gives null here, and the next line then throws
            // NullReferenceException.
            ConnectionStringSettings settings = ConfigurationManager.ConnectionStrings["ZYOA"];
            DbConnection connection = DbProviderFactories.GetFactory(settings.ProviderName).CreateConnection();
            connection.ConnectionString = settings.ConnectionString;
            connection.Open();
            return connection;
        }
    }
}
