using System;
using System.Collections.Generic;
using System.Linq;
using MELRERO.Data.DbAccessLayer;
using MELRERO.Data.Properties;

namespace MELRERO.Data
{
    /// <summary>
    /// Provides common functionality for managing entity associations.
    /// </summary>
    /// <typeparam name="TBaseKey">The type of base entity key.</typeparam>
    /// <typeparam name="TRelatedKey">The type of related entity key.</typeparam>
    /// <typeparam name="TEntity">The type of entity defining the relationship.</typeparam>
    public class RelatedEntityManager<TBaseKey, TRelatedKey, TEntity>
        where TBaseKey : struct
        where TRelatedKey : IEquatable<TRelatedKey>
    {
        private readonly Action<Connection, TEntity> _deleteRelation;
        /// <summary>
        /// Keyed by related key, so each related entity has at most one relationship entry.
        /// </summary>
        private readonly Dictionary<TRelatedKey, RelatedEntity<TBaseKey, TRelatedKey, TEntity>> _dictionary;
        private readonly Action<Connection, TEntity> _insertRelation;
        private readonly Action<TEntity, TBaseKey> _setBaseKey;
        private readonly Action<Connection, TEntity> _updateRelation;

        /// <summary>
        /// Initializes a new instance of the <see cref="RelatedEntityManager{TBaseKey, TRelatedKey, TEntity}">
        /// RelatedEntityManager&lt;TBaseKey, TRelatedKey, TEntity&gt;</see> class.
        /// </summary>
        public RelatedEntityManager(
            Action<TEntity, TBaseKey> setBaseKey,
            Action<Connection, TEntity> insertRelation,
            Action<Connection, TEntity> deleteRelation,
            Action<Connection, TEntity> updateRelation)
        {
            // No null check on setBaseKey here, unlike the overload that takes a capacity; a null
            // delegate fails only when Save calls it.
            _dictionary = new Dictionary<TRelatedKey, RelatedEntity<TBaseKey, TRelatedKey, TEntity>>();
            _setBaseKey = setBaseKey;
            _insertRelation = insertRelation;
            _deleteRelation = deleteRelation;
            _updateRelation = updateRelation;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="RelatedEntityManager{TBaseKey, TRelatedKey, TEntity}">
        /// RelatedEntityManager&lt;TBaseKey, TRelatedKey, TEntity&gt;</see> class.
        /// </summary>
        public RelatedEntityManager(
            Action<TEntity, TBaseKey> setBaseKey,
            Action<Connection, TEntity> insertRelation,
            Action<Connection, TEntity> deleteRelation)
            : this(setBaseKey, insertRelation, deleteRelation, null)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="RelatedEntityManager{TBaseKey, TRelatedKey, TEntity}">
        /// RelatedEntityManager&lt;TBaseKey, TRelatedKey, TEntity&gt;</see> class.
        /// </summary>
        public RelatedEntityManager(
            Action<TEntity, TBaseKey> setBaseKey,
            Action<Connection, TEntity> insertRelation,
            Action<Connection, TEntity> deleteRelation,
            Action<Connection, TEntity> updateRelation,
            int relatedEntityCount)
        {
            // Only this overload rejects a null setBaseKey.
            if (setBaseKey == null)
            {
                throw new ArgumentNullException(nameof(setBaseKey));
            }

            _dictionary = new Dictionary<TRelatedKey, RelatedEntity<TBaseKey, TRelatedKey, TEntity>>(relatedEntityCount);
            _setBaseKey = setBaseKey;
            _insertRelation = insertRelation;
            _deleteRelation = deleteRelation;
            _updateRelation = updateRelation;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="RelatedEntityManager{TBaseKey, TRelatedKey, TEntity}">
        /// RelatedEntityManager&lt;TBaseKey, TRelatedKey, TEntity&gt;</see> class.
        /// </summary>
        public RelatedEntityManager(
            Action<TEntity, TBaseKey> setBaseKey,
            Action<Connection, TEntity> insertRelation,
            Action<Connection, TEntity> deleteRelation,
            int relatedEntityCount)
            : this(setBaseKey, insertRelation, deleteRelation, null, relatedEntityCount)
        {
        }

        /// <summary>
        /// Gets an enumerable collection of related entities.
        /// </summary>
        public IEnumerable<TEntity> RelatedEntities =>
            _dictionary.Values
                .Where(relation => relation.Action != RelationshipStateAction.Delete)
                .Select(relation => relation.Entity);

        /// <summary>
        /// Gets an enumerable collection of related entity keys.
        /// </summary>
        public IEnumerable<TRelatedKey> RelatedKeys => _dictionary.Keys
            .Where(key => _dictionary[key].Action != RelationshipStateAction.Delete);

        /// <summary>
        /// Gets a value indicating whether one or more relationships were modified.
        /// </summary>
        /// <returns>
        /// <strong>true</strong> if one or more relationships were modified; otherwise, <strong>false</strong>.
        /// </returns>
        public bool IsDirty => _dictionary.Values.Any(link => link.IsDirty || link.IsEntityDirty);

        /// <summary>
        /// Adds a new association between two entities.
        /// </summary>
        public void AddRelation(TRelatedKey relatedKey, TEntity entity)
        {
            // The entity is never reported dirty, so Save writes it only for a pending add or
            // delete.
            AddRelation(relatedKey, entity, () => false);
        }

        /// <summary>
        /// Adds a new association between two entities.
        /// </summary>
        public void AddRelation(TRelatedKey relatedKey, TEntity entity, Func<bool> isEntityDirty)
        {
            RelatedEntity<TBaseKey, TRelatedKey, TEntity> relation;
            // Re-adding a known key reuses its entry, so remove-then-add of a stored relationship
            // cancels out instead of issuing a delete and an insert.
            if (_dictionary.TryGetValue(relatedKey, out relation))
            {
                relation.MarkAdd();
                relation.UpdateEntity(entity, isEntityDirty);
            }
            else
            {
                relation = RelatedEntity<TBaseKey, TRelatedKey, TEntity>.AddRelation(relatedKey, entity, isEntityDirty);
                _dictionary.Add(relatedKey, relation);
            }
        }

        /// <summary>
        /// Binds an existing association between two entities.
        /// </summary>
        public void BindExistingRelation(TBaseKey baseKey, TRelatedKey relatedKey, TEntity entity)
        {
            BindExistingRelation(baseKey, relatedKey, entity, () => false);
        }

        /// <summary>
        /// Binds an existing association between two entities.
        /// </summary>
        public void BindExistingRelation(TBaseKey baseKey, TRelatedKey relatedKey, TEntity entity,
            Func<bool> isEntityDirty)
        {
            // Binding is for relationships loaded from storage; a duplicate key throws instead of
            // replacing the tracked state.
            if (_dictionary.ContainsKey(relatedKey))
            {
                throw new InvalidOperationException(Resources.RelationshipExists);
            }

            var relation = RelatedEntity<TBaseKey, TRelatedKey, TEntity>.Bind(baseKey, relatedKey, entity, isEntityDirty);
            _dictionary.Add(relatedKey, relation);
        }

        /// <summary>
        /// Marks that all entities to have the relationship removed.
        /// </summary>
        public void RemoveAllRelations()
        {
            // Copied to an array because RemoveByEntity may remove entries from the dictionary
            // during the loop.
            foreach (RelatedEntity<TBaseKey, TRelatedKey, TEntity> relationship in _dictionary.Values.ToArray())
            {
                RemoveByEntity(relationship);
            }
        }

        /// <summary>
        /// Marks that an entity has the relationship removed, based on its key.
        /// </summary>
        public void RemoveRelation(TRelatedKey relatedKey)
        {
            RelatedEntity<TBaseKey, TRelatedKey, TEntity> relation;
            if (_dictionary.TryGetValue(relatedKey, out relation))
            {
                RemoveByEntity(relation);
            }
        }

        /// <summary>
        /// Saves all related entity changes.
        /// </summary>
        /// <exception cref="System.ArgumentNullException">
        /// Value cannot be null.
        /// Parameter name:
        /// connection.
        /// </exception>
        public void Save(Connection connection, TBaseKey key)
        {
            if (connection == null)
            {
                throw new ArgumentNullException(nameof(connection));
            }

            // Copied to an array because saving a deletion removes its entry from the dictionary.
            foreach (RelatedEntity<TBaseKey, TRelatedKey, TEntity> relatedEntity in _dictionary.Values.ToArray())
            {
                // An entry whose only change is its entity is written only if an update delegate
                // exists; otherwise it is skipped.
                if (relatedEntity.IsDirty || (relatedEntity.IsEntityDirty && _updateRelation != null))
                {
                    // The base key is stamped before any write, so inserts of relationships on a
                    // new base record receive the key just generated.
                    relatedEntity.BaseKey = key;
                    _setBaseKey(relatedEntity.Entity, key);

                    if (relatedEntity.Action == RelationshipStateAction.Add)
                    {
                        _insertRelation(connection, relatedEntity.Entity);
                        relatedEntity.SetPostInsertState();
                    }
                    else if (relatedEntity.Action == RelationshipStateAction.Delete)
                    {
                        _deleteRelation(connection, relatedEntity.Entity);
                        // Removed only after the delete delegate returns; if it throws, the entry
                        // stays pending Delete.
                        _dictionary.Remove(relatedEntity.RelatedKey);
                    }
                    else if (_updateRelation != null)
                    {
                        _updateRelation(connection, relatedEntity.Entity);
                    }
                }
            }
        }
        
        /// <summary>
        /// Attempts to get a deleted entity, based on its key.
        /// </summary>
        public bool TryGetDeletedEntity(TRelatedKey key, out TEntity entity)
        {
            RelatedEntity<TBaseKey, TRelatedKey, TEntity> relation;
            if (_dictionary.TryGetValue(key, out relation) && relation.Action == RelationshipStateAction.Delete)
            {
                entity = relation.Entity;
                return true;
            }

            entity = default(TEntity);
            return false;
        }

        /// <summary>
        /// Attempts to get an entity, based on its key.
        /// </summary>
        public bool TryGetEntity(TRelatedKey key, out TEntity entity)
        {
            RelatedEntity<TBaseKey, TRelatedKey, TEntity> relation;
            if (_dictionary.TryGetValue(key, out relation) && relation.Action != RelationshipStateAction.Delete)
            {
                entity = relation.Entity;
                return true;
            }

            entity = default(TEntity);
            return false;
        }

        /// <summary>
        /// A relationship never stored is forgotten outright; a stored one is kept as pending
        /// Delete so Save can remove it.
        /// </summary>
        private void RemoveByEntity(RelatedEntity<TBaseKey, TRelatedKey, TEntity> relatedEntity)
        {
            if (relatedEntity.IsNew)
            {
                _dictionary.Remove(relatedEntity.RelatedKey);
            }
            else
            {
                relatedEntity.MarkRemove();
            }
        }
    }
}
