/*
 * Delegate type that takes the old client version and the pending actions and returns an action
 * list.
 */
using System;
using System.Collections.Generic;

namespace Dalrovik.Guts.Beast
{
    public delegate List<Action> MigrationDelegate(ClientVersion fromVersion, List<Action> pendingActions);
}
