/*
 * A parameter that points to another instance by id. Writing it back gives one instance token
 * carrying the id. Binding defers to the binder's BindReference, so the callback runs either now
 * or once that id's item exists, and the node counts as exactly one reference.
 */
using GalriVo.RW.Express.Tokens;
using System;
using System.Collections.Generic;

namespace GalriVo.RW.Express.Syntaxes
{
    // pointer to an EntityInstanceSyntax
    public class EntityInstanceReferenceSyntax : Syntax
    {
        public int Id { get; }

        public EntityInstanceReferenceSyntax(int inId)
        {
            this.Id = inId;
        }
        public EntityInstanceReferenceSyntax(EntityInstanceToken inItemInstance)
        {
            this.Id = inItemInstance.Id;
        }


        public override SyntaxType SyntaxType => SyntaxType.EntityInstanceReference;
        public override IEnumerable<Token> GetTokens()
        {
            yield return new IntEntityInstanceToken(Id, Id);
        }

        internal override void BindValue(IBinder inBinder, ExpressFormat inFormat, Action<IBinder, object, Syntax> inBindAction)
        {
            inBinder.BindReference(Id, this, inBindAction);
        }

        internal override int GetEntityInstanceReferencesCount()
        {
            return 1;
        }
        /// <summary>
        /// Writes the id at ioId and advances it, so the array must have room, as sized by the
        /// count methods.
        /// </summary>
        internal override void GetEntityInstanceReferences(int[] array, ref int ioId)
        {
            array[ioId++] = Id;
        }

    }
}
