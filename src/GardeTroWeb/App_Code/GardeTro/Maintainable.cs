/*
 * Serves as an abstract base for entities that are created, updated, read, deleted and validated.
 * Subclasses must implement Create, Update and the identity properties, while Read, Delete and
 * Validate return Failure unless a subclass overrides them.
 */
using System;

namespace GardeTro.Common
{
    [Serializable]
    public abstract class Maintainable : IIdentity, IReadable, ICreatable, IAction
    {
        public abstract int? Id { get; set; }
        public abstract int? ActionUserId { get; set; }
        public abstract string ResponseMessage { get; }

        public abstract Response Create();

        public abstract Response Update();

        public virtual Response Read(int Id, int intActionUserId)
        {
            return Response.Failure;
        }

        public virtual Response Delete(int Id, int intActionUserId)
        {
            return Response.Failure;
        }

        public virtual Response Validate(Validations Validation)
        {
            return Response.Failure;
        }

    }
}
