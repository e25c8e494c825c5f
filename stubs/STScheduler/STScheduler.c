/* Stand-in for the native scheduler DLL (STScheduler.dll) that 015's STScheduler calls: the real library installs and
   drives the remote scheduler service on other machines and can't be had here. Every function answers
   ERROR_NOT_SUPPORTED, which STScheduler raises as a Win32Exception; no job is ever scheduled. */
#include <stdint.h>

#define ERROR_NOT_SUPPORTED 50u

#define NOT_SUPPORTED(name) uint32_t name() { return ERROR_NOT_SUPPORTED; }

NOT_SUPPORTED(STSchedulerDeleteJob)
NOT_SUPPORTED(STSchedulerGetJobs)
NOT_SUPPORTED(STSchedulerGetLog)
NOT_SUPPORTED(STSchedulerEvictLog)
NOT_SUPPORTED(STSchedulerRescheduleJob)
NOT_SUPPORTED(STSchedulerRunJob)
NOT_SUPPORTED(STSchedulerTestLocalCredentials)
NOT_SUPPORTED(STSchedulerUninstall)
NOT_SUPPORTED(STSchedulerInstall)
NOT_SUPPORTED(STSchedulerInstallOffline)
NOT_SUPPORTED(STSchedulerInstallOrRetrieveRemoteCertificate)
NOT_SUPPORTED(STSchedulerScheduleJob)
NOT_SUPPORTED(STSchedulerScheduleJobOffline)
