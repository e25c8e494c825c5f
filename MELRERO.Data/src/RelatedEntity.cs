/*
 * Holds the pending persistence state of one relationship: the related key, the entity, the base
 * key, whether the entry is new, and whether saving should add it, delete it or leave it.
 * AddRelation builds a new, dirty entry marked Add, and Bind builds a clean entry for a relation
 * already stored. MarkAdd and MarkRemove move between these states so that a remove followed by an
 * add cancels out. SetPostInsertState makes an inserted entry behave like a bound one.
 */
using System;

namespace MELRERO.Data
{
    internal sealed class RelatedEntity<TBaseKey, TRelatedKey, TEntity>
        where TBaseKey : struct
    {
        private readonly TRelatedKey _relatedKey;

        private RelationshipStateAction _actionState;
        private TBaseKey? _baseKey;
        private TEntity _entity;
        private bool _isDirty;
        /// <summary>
        /// Invoked on every read of IsEntityDirty; the factory overloads without a delegate pass
        /// one that always returns false.
        /// </summary>
        private Func<bool> _isEntityDirty;

        private bool _isNew;

        /// <summary>
        /// Leaves _actionState at the enum's default value.
        /// </summary>
        private RelatedEntity(TBaseKey baseKey, TRelatedKey relatedKey, TEntity entity, Func<bool> isEntityDirty)
        {
            _baseKey = baseKey;
            _relatedKey = relatedKey;
            _entity = entity;
            _isDirty = false;
            _isNew = false;
            _isEntityDirty = isEntityDirty;
        }

        private RelatedEntity(TRelatedKey relatedKey, TEntity entity, Func<bool> isEntityDirty)
        {
            _isNew = true;
            _isDirty = true;
            _relatedKey = relatedKey;
            _entity = entity;
            _actionState = RelationshipStateAction.Add;
            _isEntityDirty = isEntityDirty;
        }

        internal TRelatedKey RelatedKey => _relatedKey;

        internal TBaseKey? BaseKey
        {
            get { return _baseKey; }
            set { _baseKey = value; }
        }

        internal TEntity Entity => _entity;

        internal RelationshipStateAction Action => _actionState;

        internal bool IsDirty => _isDirty;

        internal bool IsEntityDirty => _isEntityDirty();

        internal bool IsNew => _isNew;

        internal static RelatedEntity<TBaseKey, TRelatedKey, TEntity> AddRelation(
            TRelatedKey relatedKey,
            TEntity entity)
        {
            return new RelatedEntity<TBaseKey, TRelatedKey, TEntity>(relatedKey, entity, () => false);
        }

        internal static RelatedEntity<TBaseKey, TRelatedKey, TEntity> AddRelation(
            TRelatedKey relatedKey,
            TEntity entity,
            Func<bool> isEntityDirty)
        {
            return new RelatedEntity<TBaseKey, TRelatedKey, TEntity>(relatedKey, entity, isEntityDirty);
        }

        internal static RelatedEntity<TBaseKey, TRelatedKey, TEntity> Bind(
            TBaseKey key,
            TRelatedKey relatedKey,
            TEntity entity)
        {
            return new RelatedEntity<TBaseKey, TRelatedKey, TEntity>(key, relatedKey, entity, () => false);
        }

        internal static RelatedEntity<TBaseKey, TRelatedKey, TEntity> Bind(
            TBaseKey key,
            TRelatedKey relatedKey,
            TEntity entity,
            Func<bool> isEntityDirty)
        {
            return new RelatedEntity<TBaseKey, TRelatedKey, TEntity>(key, relatedKey, entity, isEntityDirty);
        }

        /// <summary>
        /// A bound entry marked for deletion goes back to None and clean, so re-adding it before a
        /// save writes nothing. A bound entry with no pending action stays as it is. Every other
        /// case, including a new entry that was removed, becomes Add and dirty.
        /// </summary>
        internal void MarkAdd()
        {
            if (_actionState == RelationshipStateAction.None && !_isNew)
            {
                return;
            }

            if (_actionState == RelationshipStateAction.Delete && !_isNew)
            {
                _actionState = RelationshipStateAction.None;
                _isDirty = false;
                return;
            }

            _actionState = RelationshipStateAction.Add;
            _isDirty = true;
        }

        internal void MarkRemove()
        {
            // A new entry was never inserted, so removing it only clears the pending Add instead
            // of scheduling a delete.
            if (_isNew)
            {
                _isDirty = false;
                _actionState = RelationshipStateAction.None;
                return;
            }

            _isDirty = true;
            _actionState = RelationshipStateAction.Delete;
        }

        /// <summary>
        /// Clearing _isNew means a later MarkRemove schedules Delete rather than just dropping the
        /// pending Add.
        /// </summary>
        internal void SetPostInsertState()
        {
            _isNew = false;
            _isDirty = false;
            _actionState = RelationshipStateAction.None;
        }

        internal void UpdateEntity(TEntity entity, Func<bool> isEntityDirty)
        {
            _entity = entity;
            _isEntityDirty = isEntityDirty;
        }
    }
}
