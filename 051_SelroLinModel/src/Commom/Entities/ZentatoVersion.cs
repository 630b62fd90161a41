/*
 * Holds a four-part version number whose first three parts come from the constructor and whose
 * fourth part, Commit, is set separately and is 0 until then.
 */
using System;






namespace SelroLin.Model.Commom.Entities

{
    public class ZentatoVersion

    {

        public int Version { get; private set; }

        public int Revision { get; private set; }

        public int Build { get; private set; }

        public int Commit { get; private set; }

        public ZentatoVersion(int version, int revision, int build)

        {

            Version = version;

            Revision = revision;

            Build = build;

        }


        public void SetCommit(int commit)

        {

            Commit = commit;

        }


        public override string ToString()

        {

            return $"{Version}.{Revision}.{Build}.{Commit}";

        }

    }

}
