/*
 * Absence-type access parameters that add nothing to BasicDataAccessLevelParameters.
 */
using Pelbefen.Domain.Entities.Common;

namespace Pelbefen.Domain.Entities.AccessLevels.Parameters;

public class AbsenceTypeDataAccessLevelParams : BasicDataAccessLevelParameters;
