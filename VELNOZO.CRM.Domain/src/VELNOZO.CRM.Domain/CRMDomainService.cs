/*
 * Wraps one Entity Framework ObjectContext built from a connection string and offers generic read,
 * add, update and delete for entity types that implement IEntity with an identifier type. Lookups
 * and key assignment build LINQ expression trees at run time from the entity set's key metadata,
 * so they depend on a single key member. AddEntity and Update only stage changes in the context's
 * state manager, and those reach the database when CommitChangesToDataBase runs, while Delete
 * saves at once. Queries returned by the read methods must be enumerated before Dispose.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Objects;
using System.Linq;
using System.Linq.Expressions;
using System.Reflection;

namespace VELNOZO.CRM.Domain
{
    public class CRMDomainService : IDisposable
    {
        readonly System.Data.Objects.ObjectContext context;

        readonly string contextConnectionString;

        public System.Data.Objects.ObjectContext Context { get { return context; } }

        /// <summary>
        /// The context lives as long as the service, so every entity it loads stays tracked until
        /// Dispose.
        /// </summary>
        public CRMDomainService(string connectionString)
        {
            contextConnectionString = connectionString;
            context = new brateviaEntities(contextConnectionString);
        }

        public void Dispose()
        {
            if (context != null)
                context.Dispose();
        }

        /// <summary>
        /// Overwrites the tracked entity's current values with the stored ones, discarding its
        /// unsaved edits.
        /// </summary>
        public void RejectChanges<TEntity, TIdentifier>(string entityName, TEntity entity)
            where TEntity : class, IEntity<TIdentifier>
        {
            context.Refresh(RefreshMode.StoreWins, entity);
        }

        /// <summary>
        /// Returns null when the key has other than one member or when no row matches.
        /// </summary>
        public TEntity GetEntityById<TEntity, TIdentifier>(TIdentifier id) where TEntity : class, IEntity<TIdentifier>
        {
            var entitySet = Context.CreateObjectSet<TEntity>();
            string[] keyNames =
                entitySet.EntitySet.ElementType.KeyMembers.Select(k => k.Name).ToArray();
            if (keyNames.Length != 1)
                return default(TEntity);
            ParameterExpression parameter = Expression.Parameter(typeof(TEntity), "entity");
            MemberExpression keyProperty = Expression.Property(parameter, keyNames[0]);
            // Builds entity => entity.Key == (KeyType)id; for a key Userid and id 5 this is
            // entity.Userid == 5, and the Convert lets an identifier type that differs from the
            // property type still compare.
            Expression<Func<TEntity, bool>> whereExpression = Expression.Lambda<Func<TEntity, bool>>
                (
                    Expression.Equal(keyProperty, Expression.Convert(Expression.Constant(id, typeof(TIdentifier)), keyProperty.Type)), new List<ParameterExpression> { parameter }
                );
            var key = new System.Data.EntityKey(entitySet.EntitySet.Name, keyNames[0], id);
            object originalItem;
            Context.TryGetObjectByKey(key, out originalItem);
            // FirstOrDefault sends the built filter to the store and yields null when nothing
            // matches.
            return entitySet.FirstOrDefault(whereExpression);
        }

        /// <summary>
        /// The result is a deferred query, so each enumeration queries the database again.
        /// </summary>
        public IEnumerable<TEntity> GetAllEntities<TEntity, TIdentifier>() where TEntity : class, IEntity<TIdentifier>
        {
            return Context.CreateObjectSet<TEntity>().Select(p => p);
        }

        /// <summary>
        /// Returns false when no row has the entity's EntityId, or when copying or attaching
        /// throws.
        /// </summary>
        public bool Update<TEntity, TIdentifier>(TEntity entity) where TEntity : class, IEntity<TIdentifier>
        {
            ObjectSet<TEntity> set = context.CreateObjectSet<TEntity>();
            TEntity original = GetEntityById<TEntity, TIdentifier>(entity.EntityId);
            if (original != null)
            {
                try
                {
                    // Calls the entity type's public CopyTo on the passed entity with the loaded
                    // original as argument; if there is no such method, GetMethod returns null and
                    // the resulting exception ends in the catch.
                    typeof(TEntity).GetMethod("CopyTo").Invoke(entity, new object[] { original });

                    Context.AttachTo(set.EntitySet.Name, original);
                    // Marking the entry Modified makes the next SaveChanges write all of
                    // original's properties.
                    Context.ObjectStateManager.ChangeObjectState(original, System.Data.EntityState.Modified);
                }
                catch (Exception)
                {
                    return false;
                }
                return true;
            }
            else
            {
                return false;
            }
        }

        /// <summary>
        /// Returns the assigned key, or -1 when TryGetObjectByKey finds that key in the context or
        /// the database.
        /// </summary>
        public int AddEntity<TEntity, TIdentifier>(TEntity entity) where TEntity : class, IEntity<TIdentifier>
        {
            var entitySet = Context.CreateObjectSet<TEntity>();
            string[] keyNames =
                entitySet.EntitySet.ElementType.KeyMembers.Select(k => k.Name).ToArray();

            //ensure not connected
            object connetedExist;
            if (Context.TryGetObjectByKey(new System.Data.EntityKey(entitySet.EntitySet.Name, keyNames[0], entity.EntityId), out connetedExist))
            {
                return -1;
            }

            // The new key is the number of this set's unsaved Added entries, plus one, plus the
            // largest stored key: stored maximum 10 with two pending adds gives 13, and an empty
            // table with none pending gives 1.
            int newMax = Context.ObjectStateManager.GetObjectStateEntries(System.Data.EntityState.Added).
                Count(p => p.EntitySet.Name == entitySet.EntitySet.Name) + 1;
            if (entitySet.Any())
            {
                ParameterExpression parameter = Expression.Parameter(typeof(TEntity), "entity");
                // The selector is typed to int, so the key property must be an Int32 for Max and
                // the SetValue below to work.
                Expression<Func<TEntity, int>> selectExp = Expression.Lambda<Func<TEntity, int>>
                    (
                        Expression.Property(parameter, keyNames[0]), new List<ParameterExpression> { parameter }
                    );
                newMax += entitySet.Max(selectExp);
            }
            // Overwrites any key the caller had already set on the entity.
            typeof(TEntity).GetProperty(keyNames[0]).SetValue(entity, newMax, null);

            Context.AddObject(entitySet.EntitySet.Name, entity);
            Context.ObjectStateManager.ChangeObjectState(entity, System.Data.EntityState.Added);
            return newMax;
        }

        /// <summary>
        /// A null expression yields null rather than an empty sequence; otherwise the filtered
        /// query is deferred until enumerated.
        /// </summary>
        public IEnumerable<TEntity> GetBySpecification<TEntity, TIdentifier>(Expression<Func<TEntity, bool>> expression) where TEntity : class, IEntity<TIdentifier>
        {
            if (expression == null)
                return null;
            return Context.CreateObjectSet<TEntity>().Where(expression);
        }

        /// <summary>
        /// Unlike AddEntity and Update this saves immediately, so every other change pending in the
        /// context is written too.
        /// </summary>
        public void Delete<TEntity, TIdentifier>(TEntity entity)
            where TEntity : class, IEntity<TIdentifier>
        {
            Context.DeleteObject(entity);
            Context.SaveChanges();
        }

        public void CommitChangesToDataBase()
        {
            Context.SaveChanges();
        }
    }
}
