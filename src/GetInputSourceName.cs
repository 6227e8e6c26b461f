/*
 * Looks up the input sources recorded for one FTF in an Oracle metadata table and prints them as a
 * comma-separated list, returning exit code 0 on success and 1 on failure. Main checks the
 * argument count, the constructor parses the arguments and finds the configuration file, and
 * GetName reads the password, runs the query and fills the static inputSourceName. Main then
 * prints that value or an error message, chosen by the return code.
 */
using ElredorEPLibrary;
using Oracle.ManagedDataAccess.Client;
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;

namespace GetInputSourceName {
    class GetInputSourceName {

        private readonly List<string> allowedErrorCodes = new List<string>();
        private readonly string configurationPath = string.Empty;
        private readonly string dataSource = string.Empty;
        private readonly string login = string.Empty;
        private static string ftfName = string.Empty;
        /// <summary>
        /// True selects the DSRC_TABLE_NAME column and false selects DSRC_NAME; it stays true when
        /// the fourth argument is absent.
        /// </summary>
        private readonly Boolean tables = true;

        /// <summary>
        /// Both codes are negative, so Main turns either of them into exit code 1.
        /// </summary>
        private enum ReturnCode {
            ARGUMENT_MISSING = -9002,
            CANNOT_DETERMINE = -9001,
        }

        static int Main(string[] args) {
            int returnCode = (int)ReturnCode.CANNOT_DETERMINE;

            if (args.Length < 3) {
                returnCode = (int)ReturnCode.ARGUMENT_MISSING;
            } else {
                try {
                    GetInputSourceName getter = new GetInputSourceName(args);
                    returnCode = getter.GetName();
                }
                catch (Exception ex) {
                    Console.WriteLine(ex.Message);
                    returnCode = (int)ReturnCode.CANNOT_DETERMINE;
                }
            }
            // ftfName is still empty here if failure came before args[2] was read.
            switch (returnCode) {
                case (int)ReturnCode.ARGUMENT_MISSING: {
                        Console.WriteLine("Usage: [user] [data source] [FTF] [names/tables]");
                        break;
                    }
                case (int)ReturnCode.CANNOT_DETERMINE: {
                        Console.WriteLine("Cannot determine input source name for FTF [" + ftfName + "]");
                        break;
                    }
                default: {
                        Console.WriteLine(inputSourceName);
                        break;
                    }
            }
            // GetName returns 0 on success, giving exit 0, while -9001 or -9002 give exit 1.
            return returnCode < 0 ? 1 : 0;
        }

        private static string inputSourceName = string.Empty;

        private GetInputSourceName(String[] args) {

            this.login = args[0].Trim();
            this.dataSource = args[1].Trim();
            ftfName = args[2].Trim().ToUpper();

            // The configuration file is found next to the entry assembly, not in the working
            // directory.
            string assemblyPath = new FileInfo(Assembly.GetEntryAssembly().Location).Directory.ToString();
            configurationPath = Path.Combine(assemblyPath, "EPBatchFacility.xml");

            if (args.Length > 3) {
                // The comparison is case-sensitive, so "Names" throws here; Main catches it and
                // reports CANNOT_DETERMINE.
                if (!args[3].Equals("names") && !args[3].Equals("tables")) {
                    throw new ArgumentException("Type must be 'names' or 'tables'.");
                }

                if (args[3].Equals("names")) {
                    tables = false;
                } else if (args[3].Equals("tables")) {
                    tables = true;
                }
            }
        }

        private int GetName() {
            int returnCode = (int)ReturnCode.CANNOT_DETERMINE;
            ConfigurationManager configurationManager = ConfigurationManager.Instance;
            configurationManager.Initialize(configurationPath);
            string password = configurationManager.PasswordForKey(login, login);
            string connectionString = String.Format("Data Source={0};User ID={1};Password={2}", dataSource, login, password);
            OracleConnection conn = new OracleConnection(connectionString);

            try {
                conn.Open();
                OracleCommand cmd = conn.CreateCommand();
                cmd.CommandText = "SELECT DSRC_TABLE_NAME, DSRC_NAME, WRITEBACK_ENABLED_F FROM PF_MD_FTFDSRC WHERE FTF_NAME=:ftfName";
                // The bind variable receives the trimmed, uppercased FTF name, so a lowercase name
                // on the command line still matches an uppercase FTF_NAME.
                cmd.Parameters.Add(new OracleParameter("ftfName", ftfName));
                OracleDataReader reader = cmd.ExecuteReader();
                while (reader.Read()) {
                    string columnName = string.Empty;
                    if(tables == true) {
                        columnName = "DSRC_TABLE_NAME";
                    } else {
                        columnName = "DSRC_NAME";
                    }

                    // Only the first row is added without a leading comma; for example, rows A
                    // with flag Y and B with flag N in tables mode give "A_D,B".
                    if(inputSourceName.Equals("")) {
                        inputSourceName = reader[columnName].ToString();
                    } else {
                        inputSourceName = inputSourceName + "," + reader[columnName].ToString();
                    }
                    // The suffix goes on the end of the whole accumulated string, which at this
                    // point ends with the current row's value, and only in tables mode.
                    if(reader["WRITEBACK_ENABLED_F"].ToString().Equals("Y") && tables == true) {
                        inputSourceName += "_D";
                    }
                }
                // Zero rows still count as success, so Main prints an empty line and exits 0.
                returnCode = 0;
            } catch (Exception ex) {
                Console.WriteLine(ex.Message);
                returnCode = (int)ReturnCode.CANNOT_DETERMINE;
            } finally {
                // The connection is closed here after both success and failure.
                conn.Close();
            }
            return returnCode;
        }
        
    }
}
