/*
 * Loads the EF model's store schema (ssdl) and mapping (msl) as XML and checks them by hand, the
 * way EF would on load. The first test builds lookups from the ssdl: entity set to table, entity
 * type to its column names, and entity set to type. It then asserts that every ScalarProperty
 * column in each mapping fragment exists on the store type of its StoreEntitySet. After that it
 * checks that, for six table/column pairs, the property named column plus "1" maps to that column.
 * The second test checks that the key of each listed table is marked Identity.
 */
using System.Linq;
using System.Xml.Linq;
using VELNOZO.CRM.Domain;
using Xunit;

namespace VELNOZO.CRM.Tests.Domain
{
    public class EfMappingTests
    {
        private static XElement Part(string name)
        {
            // the resource is looked up as "Model." plus the part name, so Part("msl") reads
            // "Model.msl" from the domain assembly.
            return XElement.Load(typeof(brateviaEntities).Assembly.GetManifestResourceStream("Model." + name));
        }

        // Mono's System.Data.Entity can't validate the metadata (no schemas): the mapping is checked as EF checks it on load
        [Fact]
        public void Every_mapped_column_is_a_store_column_and_the_renamed_properties_map_to_the_columns_the_sql_names()
        {
            XElement ssdl = Part("ssdl"), msl = Part("msl");
            XNamespace s = ssdl.Name.Namespace, m = msl.Name.Namespace;
            // ToDictionary throws on a duplicate set name, so the lookups also require unique sets
            // and types.
            var tables = ssdl.Descendants(s + "EntitySet").ToDictionary(e => (string)e.Attribute("Name"), e => (string)e.Attribute("Table"));
            var columns = ssdl.Elements(s + "EntityType").ToDictionary(e => (string)e.Attribute("Name"), e => e.Elements(s + "Property").Select(p => (string)p.Attribute("Name")).ToList());
            // EntityType is namespace-qualified; keeping the text after the last dot gives the
            // bare type name used as the key of columns, e.g. "Ns.users" gives "users".
            var types = ssdl.Descendants(s + "EntitySet").ToDictionary(e => (string)e.Attribute("Name"), e => ((string)e.Attribute("EntityType")).Split('.').Last());

            foreach (XElement fragment in msl.Descendants(m + "MappingFragment"))
            {
                string set = (string)fragment.Attribute("StoreEntitySet");
                // a set missing from types or columns throws KeyNotFoundException and fails the
                // test; the assert message names the set and column.
                foreach (XElement p in fragment.Descendants(m + "ScalarProperty"))
                    Assert.True(columns[types[set]].Contains((string)p.Attribute("ColumnName")), set + "." + (string)p.Attribute("ColumnName"));
            }

            // each entry is "table:column"; the mapped property must be the column name plus "1",
            // e.g. "areas:area" needs property "area1" mapped to column "area".
            var renamed = new[] { "mailingyear:mailingYear", "areas:area", "categories:category", "adsize:adsize", "status:status", "usergroup:usergroup" };
            foreach (string tc in renamed)
            {
                string table = tc.Split(':')[0], column = tc.Split(':')[1];
                // Single fails when no set, or more than one set, uses the table.
                string set = tables.Single(t => t.Value == table).Key;
                XElement map = msl.Descendants(m + "MappingFragment").Single(f => (string)f.Attribute("StoreEntitySet") == set)
                    .Elements(m + "ScalarProperty").Single(p => (string)p.Attribute("Name") == column + "1");
                Assert.Equal(column, (string)map.Attribute("ColumnName"));
            }
        }

        // the CRM's SQL inserts these tables without a key value (identity columns): EF must not send the key
        [Fact]
        public void Keys_the_sql_inserts_without_a_value_are_identity_columns()
        {
            XElement ssdl = Part("ssdl");
            XNamespace s = ssdl.Name.Namespace;
            // keyed by table name here, not by set name as in the first test.
            var types = ssdl.Descendants(s + "EntitySet").ToDictionary(e => (string)e.Attribute("Table"), e => ((string)e.Attribute("EntityType")).Split('.').Last());
            foreach (string table in new[] { "areas", "categories", "releaseschedule", "users", "contactdetails", "mailinggroup", "salesdetails", "salesheader" })
            {
                XElement type = ssdl.Elements(s + "EntityType").Single(e => (string)e.Attribute("Name") == types[table]);
                // reads the first PropertyRef of the type's Key.
                string key = (string)type.Element(s + "Key").Element(s + "PropertyRef").Attribute("Name");
                XElement p = type.Elements(s + "Property").Single(e => (string)e.Attribute("Name") == key);
                Assert.True((string)p.Attribute("StoreGeneratedPattern") == "Identity", table + "." + key);
            }
        }
    }
}
