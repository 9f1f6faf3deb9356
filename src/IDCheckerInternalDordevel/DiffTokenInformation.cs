/*
 * Compares a local and a remote set of per-platform tokens, matching platforms by PlatformName.
 * DiffTokenData grades five token slots of one platform pair, and DiffTokenInformation records one
 * change entry per platform and keeps the per-platform diffs in DiffData. Platforms found only
 * remotely are appended to the local data list, which Combined refers to.
 */
using System.Collections.Generic;
using Dordevel.IDChecker;

namespace IDCheckerInternalDordevel {
    public class DiffTokenData {

        public Dictionary<TokenType, ChangeType> Tokens = new Dictionary<TokenType, ChangeType>();
        ChangeType _changed;

        public DiffTokenData(TokenData local, TokenData remote) {

            _changed = ChangeType.Unchanged;

            // Casts 1 through 5 to TokenType; with no local platform, every local slot counts as
            // empty, so each non-empty remote token is New.
            for (var i = 1; i < 6; i++) {

                var localToken = local != null ? local.Tokens[(TokenType)i] : string.Empty;
                Tokens.Add((TokenType)i, _compare(localToken, remote.Tokens[(TokenType)i]));
            }
        }

        ChangeType _compare(string local, string remote) {

            if (local == remote) {

                return ChangeType.Unchanged;
            }
            // Any difference marks the whole platform Changed, even when the slot itself is New or
            // Deleted.
            _changed = ChangeType.Changed;
            if (local == string.Empty && remote != string.Empty) {

                return ChangeType.New;
            }

            if (local != string.Empty && remote == string.Empty) {

                return ChangeType.Deleted;
            }

            return ChangeType.Changed;
        }

        public ChangeType Changed {

            get { return _changed; }
        }
    }

    public class DiffTokenInformation {

            public TokenInformation Combined;

            public List<DiffTokenData> DiffData = new List<DiffTokenData>();

        public ChangeType IsCompleted;
        public ChangeType ApplicationName;
        public ChangeType AmplitudeID;
            public List<ChangeType> Data = new List<ChangeType>();

            public DiffTokenInformation(TokenInformation local, TokenInformation remote) {

                // Combined shares local's Data list, so the remote-only additions below change the
                // local object too.
                Combined = local;

                // With no remote data, and for any field whose values differ, these fields keep
                // their defaults.
                if (remote == null) {

                    return;
                }

                if (local.AmplitudeID == remote.AmplitudeID) {

                    AmplitudeID = ChangeType.Unchanged;
                }

                if (local.ApplicationName == remote.ApplicationName) {

                    ApplicationName = ChangeType.Unchanged;
                }

                if (local.IsCompleted == remote.IsCompleted) {

                    IsCompleted = ChangeType.Unchanged;
                }

                foreach (var localTokenData in local.Data) {

                    var remoteTokenData = remote.Data.Find(tokenData => tokenData.PlatformName == localTokenData.PlatformName);

                    // DiffData gets no entry here, so its indices stop lining up with Data once a
                    // local platform is missing remotely.
                    if (remoteTokenData == null) {

                        Data.Add(ChangeType.Deleted);
                        continue;
                    }

                    var diff = new DiffTokenData(localTokenData, remoteTokenData);
                    DiffData.Add(diff);
                    Data.Add(diff.Changed);
                }

                // Example: local gp and ios against remote gp and amaz gives Data of gp's result,
                // Deleted, New; DiffData of gp and amaz; and Combined.Data of gp, ios, amaz.
                foreach (var remoteTokenData in remote.Data) {

                    var localTokenData = local.Data.Find(tokenData => tokenData.PlatformName == remoteTokenData.PlatformName);

                if (localTokenData != null) {

                        continue;
                    }

                    Data.Add(ChangeType.New);
                var diff = new DiffTokenData(localTokenData, remoteTokenData);
                    DiffData.Add(diff);
                Combined.Data.Add(remoteTokenData);
                }
            }
        }
}
