// Stand-in for EntityFramework6.Npgsql (not served here): an Entity Framework 6 provider that writes PostgreSQL
// from EF's command trees and runs it through Npgsql. It covers the expressions that the site's queries use, no more.
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.Data.Entity.Core.Common;
using System.Data.Entity.Core.Common.CommandTrees;
using System.Data.Entity.Core.Metadata.Edm;
using System.Linq;
using System.Xml;

namespace Npgsql
{
    public class NpgsqlServices : DbProviderServices
    {
        public static NpgsqlServices Instance { get; } = new NpgsqlServices();

        /// <summary>
        /// The token here is fixed at 15 and the connection is never read, whereas the EF6 Npgsql
        /// provider takes the token from the server version of the connection.
        /// </summary>
        protected override string GetDbProviderManifestToken(DbConnection connection) => "15";

        protected override DbProviderManifest GetDbProviderManifest(string manifestToken) => new NpgsqlProviderManifest();

        protected override DbCommandDefinition CreateDbCommandDefinition(DbProviderManifest providerManifest, DbCommandTree commandTree)
        {
            var command = new NpgsqlCommand();
            foreach (var parameter in commandTree.Parameters)
                command.Parameters.Add(new NpgsqlParameter(parameter.Key, DbTypeOf(parameter.Value)));
            command.CommandText = new SqlWriter(command).Write(commandTree);
            return CreateCommandDefinition(command);
        }

        /// <summary>
        /// Here only Int32 maps to DbType.Int32, and every other primitive kind, bool and DateTime
        /// included, becomes DbType.String; the real provider maps each kind to its own DbType.
        /// </summary>
        internal static DbType DbTypeOf(TypeUsage type) =>
            ((PrimitiveType)type.EdmType).PrimitiveTypeKind == PrimitiveTypeKind.Int32 ? DbType.Int32 : DbType.String;
    }

    internal class NpgsqlProviderManifest : DbXmlEnabledProviderManifest
    {
        public NpgsqlProviderManifest()
            : base(XmlReader.Create(typeof(NpgsqlProviderManifest).Assembly.GetManifestResourceStream("NpgsqlProviderManifest.xml")))
        {
        }

        public override TypeUsage GetEdmType(TypeUsage storeType) =>
            TypeUsage.CreateDefaultTypeUsage(PrimitiveType.GetEdmPrimitiveType(((PrimitiveType)storeType.EdmType).PrimitiveTypeKind));

        public override TypeUsage GetStoreType(TypeUsage edmType) =>
            TypeUsage.CreateDefaultTypeUsage(StoreTypeNameToStorePrimitiveType[NpgsqlServices.DbTypeOf(edmType) == DbType.Int32 ? "int4" : "text"]);

        protected override XmlReader GetDbInformation(string informationType) => null;
    }

    internal class SqlWriter
    {
        private readonly NpgsqlCommand command;

        public SqlWriter(NpgsqlCommand command)
        {
            this.command = command;
        }

        public string Write(DbCommandTree tree)
        {
            switch (tree)
            {
                case DbQueryCommandTree query:
                    return Sql(query.Query);
                case DbInsertCommandTree insert:
                    var sets = insert.SetClauses.Cast<DbSetClause>().ToList();
                    var sql = "INSERT INTO " + Table(insert.Target.Expression) + " (" + string.Join(", ", sets.Select(s => Name(s.Property))) +
                              ") VALUES (" + string.Join(", ", sets.Select(s => Sql(s.Value))) + ")";
                    return insert.Returning is DbNewInstanceExpression returning
                        ? sql + " RETURNING " + string.Join(", ", returning.Arguments.Select(Name))
                        : sql;
                case DbUpdateCommandTree update:
                    return "UPDATE " + Table(update.Target.Expression) + " AS " + Quote(update.Target.VariableName) + " SET " +
                           string.Join(", ", update.SetClauses.Cast<DbSetClause>().Select(s => Name(s.Property) + " = " + Sql(s.Value))) +
                           " WHERE " + Sql(update.Predicate);
                case DbDeleteCommandTree delete:
                    return "DELETE FROM " + Table(delete.Target.Expression) + " AS " + Quote(delete.Target.VariableName) + " WHERE " + Sql(delete.Predicate);
            }
            throw new NotSupportedException(tree.GetType().Name);
        }

        private string Sql(DbExpression e)
        {
            switch (e.ExpressionKind)
            {
                case DbExpressionKind.Filter:
                    var filter = (DbFilterExpression)e;
                    return "SELECT * FROM " + From(filter.Input) + " WHERE " + Sql(filter.Predicate);
                case DbExpressionKind.Project:
                    var project = (DbProjectExpression)e;
                    var row = (RowType)project.Projection.ResultType.EdmType;
                    var columns = ((DbNewInstanceExpression)project.Projection).Arguments.Select((a, i) => Sql(a) + " AS " + Quote(row.Properties[i].Name));
                    return "SELECT " + string.Join(", ", columns) + " FROM " + From(project.Input);
                case DbExpressionKind.Sort:
                    var sort = (DbSortExpression)e;
                    return "SELECT * FROM " + From(sort.Input) + " ORDER BY " + string.Join(", ", sort.SortOrder.Select(k => Sql(k.Expression) + (k.Ascending ? "" : " DESC")));
                case DbExpressionKind.Limit:
                    var limit = (DbLimitExpression)e;
                    return Sql(limit.Argument) + " LIMIT " + Sql(limit.Limit);
                case DbExpressionKind.GroupBy:
                    var group = (DbGroupByExpression)e;
                    var names = ((RowType)((CollectionType)group.ResultType.EdmType).TypeUsage.EdmType).Properties.Select(p => Quote(p.Name)).ToList();
                    var keys = group.Keys.Select(Sql).ToList();
                    // Only COUNT is written here and any other aggregate throws
                    // NotSupportedException, while the real provider also translates Sum, Min, Max
                    // and Average.
                    var aggregates = group.Aggregates.Cast<DbFunctionAggregate>().Select(a => a.Function.Name == "Count" ? "CAST(COUNT(*) AS int4)" : throw new NotSupportedException(a.Function.Name));
                    return "SELECT " + string.Join(", ", keys.Concat(aggregates).Select((c, i) => c + " AS " + names[i])) +
                           " FROM " + Quote(group.Input.Expression, group.Input.VariableName) + (keys.Any() ? " GROUP BY " + string.Join(", ", keys) : "");
                case DbExpressionKind.Property:
                    var property = (DbPropertyExpression)e;
                    return Sql(property.Instance) + "." + Quote(property.Property.Name);
                case DbExpressionKind.VariableReference:
                    return Quote(((DbVariableReferenceExpression)e).VariableName);
                case DbExpressionKind.ParameterReference:
                    return "@" + ((DbParameterReferenceExpression)e).ParameterName;
                case DbExpressionKind.Constant:
                    var parameter = new NpgsqlParameter("p" + command.Parameters.Count, NpgsqlServices.DbTypeOf(e.ResultType)) { Value = ((DbConstantExpression)e).Value };
                    command.Parameters.Add(parameter);
                    return "@" + parameter.ParameterName;
                case DbExpressionKind.Null:
                    return "NULL";
                case DbExpressionKind.IsNull:
                    return "(" + Sql(((DbIsNullExpression)e).Argument) + " IS NULL)";
                case DbExpressionKind.And:
                    return Binary((DbBinaryExpression)e, "AND");
                case DbExpressionKind.Or:
                    return Binary((DbBinaryExpression)e, "OR");
                case DbExpressionKind.Equals:
                    return Binary((DbBinaryExpression)e, "=");
                case DbExpressionKind.LessThanOrEquals:
                    return Binary((DbBinaryExpression)e, "<=");
            }
            // Any expression kind not listed above throws NotSupportedException here; the real
            // provider also writes joins, Skip, LIKE, arithmetic and the remaining comparisons.
            throw new NotSupportedException(e.ExpressionKind.ToString());
        }

        private string Binary(DbBinaryExpression e, string op) => "(" + Sql(e.Left) + " " + op + " " + Sql(e.Right) + ")";

        private string From(DbExpressionBinding input) => Quote(input.Expression, input.VariableName);

        private string Quote(DbExpression source, string alias) =>
            (source.ExpressionKind == DbExpressionKind.Scan ? Table(source) : "(" + Sql(source) + ")") + " AS " + Quote(alias);

        private static string Table(DbExpression scan)
        {
            var set = (EntitySet)((DbScanExpression)scan).Target;
            return Quote(set.Table ?? set.Name);
        }

        private static string Name(DbExpression property) => Quote(((DbPropertyExpression)property).Property.Name);

        private static string Quote(string name) => "\"" + name.Replace("\"", "\"\"") + "\"";
    }
}
