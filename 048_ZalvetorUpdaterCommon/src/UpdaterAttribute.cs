/*
 * Tags an updater class with the environment it serves; the bootstrapper picks the class whose
 * tag matches the configured environment.
 */
using System;

namespace Zalvetor.Updater.Common
{
    [AttributeUsage(AttributeTargets.Class, Inherited = false)]
    public sealed class UpdaterAttribute : Attribute
    {
        public UpdaterAttribute(UpdaterProcessType updateType)
        {
            UpdateType = updateType;
        }

        public UpdaterProcessType UpdateType { get; }
    }
}
