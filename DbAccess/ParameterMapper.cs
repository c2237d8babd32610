/*
 * Binds an array of values to a command as unnamed parameters, one per element in array order, for
 * the string accessors that Selector creates.
 */
using System.Data.Common;
using Microsoft.Practices.EnterpriseLibrary.Data;
namespace DbAccess
{
    class ParameterMapper:IParameterMapper
    {
        public void AssignParameters(System.Data.Common.DbCommand command, object[] parameterValues)
        {
            for (int i = 0; i < parameterValues.Length; i++)
            {
                DbParameter parameter = command.CreateParameter();
                parameter.Value = parameterValues[i];
                command.Parameters.Add(parameter);
            }
        }
    }
}
