using System;
using System.Data;
using System.Data.SqlClient;
using System.Windows.Forms;
using System.Reflection;



namespace Brinetra.ThreeG.Runtime.AppLayer.DataAccess
{
    /// <summary>
    /// Summary description for DBAccessLanguage.
    /// </summary>
    public class DBAccessLanguage : IDisposable
    {
        private string dbConnectionString;
        
        private IDbConnection dbConnection;

        // Flag: Has Dispose already been called? 
        bool disposed = false;

        // Constructor opens connection
        public DBAccessLanguage(string connectionString)
        {
            // The connection text is kept before connecting so that later reconnects reuse the
            // same string.
            dbConnectionString = connectionString;

            // Only TargetInvocationException is swallowed here. Connect wraps every failure in a
            // plain Exception, so that is what actually reaches the caller.
            try
            {
                this.Connect();

            }
            catch (TargetInvocationException) 
            {
            }
        }


        // Create the connection
        private IDbConnection CreateConnection()
        {
            // This class always uses SQL Server, whatever the connection text names.
            return new SqlConnection(dbConnectionString);
        }

        // Connect to the DB
        public void Connect()
        {
            try
            {
                dbConnection = this.CreateConnection();
                // If Open throws, dbConnection still holds the unopened object. Connected then
                // reports false, so CheckConnected will retry.
                dbConnection.Open();
                
            }
            catch (Exception ex)
            {
                throw new Exception("Error connecting to database.", ex);
            }
        }
        
        //Disconnect from DB
        public void Disconnect()
        {
            try
            {
                if (dbConnection != null)
                {
                    dbConnection.Close();
                    // Setting the field to null lets Connected report false and makes a second
                    // Disconnect do nothing.
                    dbConnection = null;
                }
            }
            catch (Exception ex)
            {
                throw new Exception("Error disconnecting from database.", ex);
            }
        }

        //Check if we are connected to the ODB
        public bool Connected()
        {
            return (dbConnection != null) && (dbConnection.State == ConnectionState.Open);
        }

        //Check if connected and if not - reconnect.
        public void CheckConnected()
        {
            if (this.Connected() == false)
            {
                // Disconnect runs before Connect so that a closed or broken connection is released
                // before it is replaced.
                this.Disconnect();
                this.Connect();
            }
        }

        //Create command - contianing a string to execute on the db
        public IDbCommand CreateCommand(string commandString)
        {
            this.CheckConnected();
            // The cast holds because CreateConnection only ever returns a SqlConnection.
            return new SqlCommand(commandString, (SqlConnection)dbConnection);
        }


        //Called to bulk update a ds
        public IDbDataAdapter CreateDataAdapter(IDbCommand command)
        {
            // This throws InvalidCastException if the command was not made by CreateCommand.
            return new SqlDataAdapter((SqlCommand)command);
        }

        //Add parameter to the string. 
        public void AddParameter(IDbCommand command, string name, DbType dbType, object value)
        {
            IDbDataParameter parameter = command.CreateParameter();
            parameter.ParameterName = name;
            parameter.DbType = dbType;
            parameter.Value = value;
            command.Parameters.Add(parameter);
        }

        // Implement IDisposable. 
        // Do not make this method virtual. 
        // A derived class should not being able to override this method. 
        public void Dispose()
        {
            this.Dispose(true);
            GC.SuppressFinalize(this);
        }

        // Dispose(bool disposing) executes in two distinct scenarios. 
        // If disposing equals true, the method has been called directly 
        // or indirectly by a user's code. Managed and unmanaged resources 
        // can be disposed. 
        // If disposing equals false, the method has been called by the  
        // runtime from inside the finalizer and you should not reference  
        // other objects. Only unmanaged resources can be disposed.  
        private void Dispose(bool disposing)
        {
            // Check to see if Dispose has already been called. 
            if (!this.disposed)
            {
                // If disposing equals true, dispose all managed  
                // and unmanaged resources. 
                if (disposing)
                {
                    // Dispose managed resources.
                    this.Disconnect();
                }

                // Note disposing has been done.
                disposed = true;

            }
        }
    }
}
