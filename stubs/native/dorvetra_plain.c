/*
 * Stand-in for the rest of DorveTra.dll: the filters, measurements, particle and circular-figure
 * analysis, camera-format and compressed file loaders, and the inter-application calls that
 * 013 declares. Each would outgrow all of its callers, so each is plain: it does nothing and
 * reports failure (FALSE, NULL, -1, which is also VsiFilterSize.Invalid; 0 = Invalid for the
 * particle mount-or-valley result; void ones leave their outputs as the caller set them).
 * Grouped by the file that declares it.
 */
#include "dorvetra.h"

#define PLAIN_BOOL(n) BOOL n() { return FALSE; }
#define PLAIN_VOID(n) void n() { }
#define PLAIN_NULL(n) void *n() { return (void *)0; }
#define PLAIN_INT(n) int32_t n() { return -1; }
#define PLAIN_ZERO(n) int32_t n() { return 0; }

/* 006 AutoDetectRegionList.cs */
PLAIN_VOID(VsiReleaseAutoDetectRegionList)
/* 006 VSImaginDLL.cs */
PLAIN_BOOL(VsiFloodFill3)
/* 013 Filter/AfinTransformation.cs */
PLAIN_VOID(VsiCalcImageSize) PLAIN_VOID(VsiTransformAfin)
/* 013 Filter/AutoThresholdFilter.cs */
PLAIN_BOOL(VsiGetThreshold)
/* 013 Filter/BackgroundRemoveFilter.cs */
PLAIN_VOID(VsiFilterBackgroundRemove)
/* 013 Filter/BinaryOperationFilter.cs */
PLAIN_VOID(VsiFilterBinaryOperation)
/* 013 Filter/ClosingFilter.cs */
PLAIN_VOID(VsiFilterClosing)
/* 013 Filter/DilateFilter.cs */
PLAIN_VOID(VsiFilterDilate)
/* 013 Filter/EroseFilter.cs */
PLAIN_VOID(VsiFilterErose)
/* 013 Filter/FillHoleFilter.cs */
PLAIN_BOOL(VsiFilterFillHole)
/* 013 Filter/FilterMatrix.cs */
PLAIN_VOID(VsiGetFilterMatrix)
/* 013 Filter/FilterMatrixParameter.cs */
PLAIN_INT(VsiGetFilterSize)
/* 013 Filter/GrayscaleTransformationFilter.cs */
PLAIN_VOID(VsiFilterGrayscaleTransformation)
/* 013 Filter/HistogramSmoothFilter.cs */
PLAIN_VOID(VsiFilterHistogramSmooth)

/* 013 Filter/ImageResizingFilter.cs */
PLAIN_BOOL(VsiResizing)
/* 013 Filter/ImageRotation.cs */
PLAIN_VOID(VsiCalcRotationImageSize) PLAIN_VOID(VsiImageRotation)
/* 013 Filter/LookUpTableTransformationFilter.cs */
PLAIN_VOID(VsiFilterLookUpTableTransformation)
/* 013 Filter/MatrixFilter.cs */
PLAIN_VOID(VsiFilterMatrixFilter)



/* 013 Filter/NoiseRemoveFilter.cs */
PLAIN_BOOL(VsiFilterNoiseRemove)
/* 013 Filter/OpeningFilter.cs */
PLAIN_VOID(VsiFilterOpening)
/* 013 Filter/OutlineFilter.cs */
PLAIN_VOID(VsiFilterOutline)
/* 013 Filter/RobertsFilter.cs */
PLAIN_VOID(VsiFilterRoberts)
/* 013 Filter/SharpenFilter.cs */
PLAIN_VOID(VsiFilterSharpen)
/* 013 Filter/ShrinkFilter.cs */
PLAIN_VOID(VsiFilterShrink)
/* 013 Filter/SkeletonFilter.cs */
PLAIN_BOOL(VsiFilterSkeleton)
/* 013 Filter/SobelFilter.cs */
PLAIN_VOID(VsiFilterSobel)
/* 013 Filter/SortFilter.cs */
PLAIN_VOID(VsiFilterSort)
/* 013 Filter/ThinningFilter.cs */
PLAIN_VOID(VsiFilterThinning)
/* 013 Filter/UserFilter.cs */
PLAIN_VOID(VsiFilterUser)
/* 013 Filter/XDilateFilter.cs */
PLAIN_BOOL(VsiFilterXDilate)
/* 013 ExifDependentData.cs */
PLAIN_VOID(VsiReleaseExifDependentData)
/* 013 FrnDependentData.cs */
PLAIN_VOID(VsiRelaseSeparateCircularFigureResult) PLAIN_VOID(VsiReleaseFrnMeasurementFigureData)
/* 013 HeightData.cs */
PLAIN_BOOL(VsiHeightDataToImageData)
/* 013 Iac/AbsApplicationDataTransfer.cs */
PLAIN_BOOL(VsiSendAbsApplicationData) PLAIN_BOOL(VsiTransferAbsApplicationData)
/* 013 Iac/ApplicationWatcher.cs */
PLAIN_NULL(VsiFindApplicationWindow)
/* 013 Iac/FileApplicationDataTransfer.cs */
PLAIN_BOOL(VsiTransferFileApplicationData)
/* 013 Iac/Img2ApplicationDataTransfer.cs */
PLAIN_BOOL(VsiTransferImg2ApplicationData)
/* 013 Iac/SingleApplicationExecuter.cs */
PLAIN_BOOL(VsiExecuteSingleApplication)
/* 013 Iac/TdvApplicationDataTransfer.cs */
PLAIN_BOOL(VsiTransferTdvApplicationData)
/* 013 IpcCommand/IpcGetActiveReportMeasurementItemName.cs */
PLAIN_BOOL(VsiIpccGetActiveReportMeasurementItemName)
/* 013 IpcCommand/IpcGetActiveReportMeasurementValue.cs */
PLAIN_BOOL(VsiIpccGetActiveReportMeasurementValue)
/* 013 IpcCommand/IpcGetActiveReportStatisticsData.cs */
PLAIN_BOOL(VsiIpccGetActiveReportStatisticsData)
/* 013 IpcCommand/IpcGetActiveReportStatus.cs */
PLAIN_BOOL(VsiIpccGetActiveReportStatus)
/* 013 IpcCommand/IpcGetCameraStatus.cs */
PLAIN_BOOL(VsiIpccGetCameraStatus)
/* 013 IpcCommand/IpcRunActiveDocumentTransPlane.cs */
PLAIN_BOOL(VsiIpccRunActiveDocumentTransPlane)
/* 013 IpcCommand/IpcSetManualMeasureDrawingColorSetting.cs */
PLAIN_BOOL(VsiIpccSetManualMeasureDrawingColorSetting)
/* 013 IpcCommand/IpcSetManualMeasureHybridOperation.cs */
PLAIN_BOOL(VsiIpccSetManualMeasureHybridOperation)
/* 013 IpcCommand/VsiIpccGetActiveReportMeasurementItemNameResult.cs */
PLAIN_BOOL(VsiIpccFreeGetActiveReportMeasurementItemNameResult)
/* 013 IpcCommand/VsiIpccGetActiveReportMeasurementValueResult.cs */
PLAIN_BOOL(VsiIpccFreeGetActiveReportMeasurementValueResult)
/* 013 OlsFileDependentData.cs */
PLAIN_VOID(VsiReleaseOlsDependentData)
/* 013 Particle/ExtractParticle.cs */
PLAIN_BOOL(VsiExtractParticleOnRoi) PLAIN_BOOL(VsiGetParticle)
/* 013 Particle/Particle.cs */
PLAIN_BOOL(VsiGetDistanceBetweenParticles)
/* 013 Particle/ParticleFeatures.cs */
PLAIN_NULL(VsiGetParticleFeaturesHandle)
PLAIN_ZERO(VsiGetParticleFeaturesMountOrValley)
PLAIN_BOOL(VsiMeasureArea1OfParticleFeatures)
PLAIN_BOOL(VsiMeasureArea2OfParticleFeatures)
PLAIN_BOOL(VsiMeasureAreaOfParticleFeatures)
PLAIN_BOOL(VsiMeasureAreaRatioOfParticleFeatures)
PLAIN_BOOL(VsiMeasureBreadthOfParticleFeatures)
PLAIN_BOOL(VsiMeasureBumpyFactorOfParticleFeatures)
PLAIN_BOOL(VsiMeasureCenterOfGravityOfParticleFeatures)
PLAIN_BOOL(VsiMeasureCirculFactorOfParticleFeatures)
PLAIN_BOOL(VsiMeasureCirculFactorOfParticleFeatures2)
PLAIN_BOOL(VsiMeasureCirculalityOfParticleFeatures)
PLAIN_BOOL(VsiMeasureDiameterOfParticleFeatures)
PLAIN_BOOL(VsiMeasureDirectionOfParticleFeatures)
PLAIN_BOOL(VsiMeasureFeretOfParticleFeatures)
PLAIN_BOOL(VsiMeasureFluidDiameterOfParticleFeatures)
PLAIN_BOOL(VsiMeasureHolesAreaOfParticleFeatures)
PLAIN_BOOL(VsiMeasureHolesAreaRatioOfParticleFeatures)
PLAIN_BOOL(VsiMeasureLinearFactorOfParticleFeatures)
PLAIN_BOOL(VsiMeasureMaxHeightOfParticleFeatures)
PLAIN_BOOL(VsiMeasureMaxLengthOfParticleFeatures)
PLAIN_BOOL(VsiMeasureMaxLengthPerBreadthOfParticleFeatures)
PLAIN_BOOL(VsiMeasureNumOfHolesOfParticleFeatures)
PLAIN_BOOL(VsiMeasureOuterRectangleCenterOfParticleFeatures)
PLAIN_BOOL(VsiMeasureOuterRectangleOfParticleFeatures)
PLAIN_BOOL(VsiMeasurePerimeter2OfParticleFeatures)
PLAIN_BOOL(VsiMeasurePerimeterOfParticleFeatures)
PLAIN_BOOL(VsiMeasureSizeOfParticleFeatures)
PLAIN_BOOL(VsiMeasureStartPointOfParticleFeatures)
PLAIN_BOOL(VsiMeasureSurfaceArea2OfParticleFeatures)
PLAIN_BOOL(VsiMeasureSurfaceArea2OutOfSideOfParticleFeatures)
PLAIN_BOOL(VsiMeasureSurfaceAreaOfParticleFeatures)
PLAIN_BOOL(VsiMeasureSurfaceAreaOutOfSideOfParticleFeatures)
PLAIN_BOOL(VsiMeasureTotalAreaOfParticleFeatures)
PLAIN_BOOL(VsiMeasureTotalPerimeterOfParticleFeatures)
PLAIN_BOOL(VsiMeasureVolumeOfGlobeOfParticleFeatures)
PLAIN_BOOL(VsiMeasureVolumeOfParticleFeatures)
PLAIN_VOID(VsiReleaseParticleFeaturesHandle)
/* 013 Particle/ParticleRemoval.cs */
PLAIN_BOOL(VsiFilterParticleRemoval) PLAIN_BOOL(VsiFilterParticleRemovalOnRoi)
/* 013 PeakLineDetector.cs */
PLAIN_VOID(VsiDetectPeakLine) PLAIN_VOID(VsiFreePeakLineDetectionResult)
/* 013 Persister/FrnFilePersister.cs */
PLAIN_BOOL(VsiLoadFrn) PLAIN_BOOL(VsiSaveFrnOld)
/* 013 Persister/JpegFilePersister.cs */
PLAIN_BOOL(VsiLoadJpeg) PLAIN_BOOL(VsiSaveJpeg)
/* 013 Persister/OlsFilePersister.cs */
PLAIN_BOOL(VsiLoadOls)
PLAIN_BOOL(VsiLoadOlsDependentData)
PLAIN_BOOL(VsiLoadOlsImageData)
PLAIN_INT(VsiLoadOlsImageDataPixelFormat)
PLAIN_BOOL(VsiSaveOls)
/* 013 Persister/PngFilePersister.cs */
PLAIN_BOOL(VsiLoadPng) PLAIN_BOOL(VsiSavePng)
/* 013 Persister/TdvFilePersister.cs */
PLAIN_BOOL(VsiLoadTdv) PLAIN_BOOL(VsiSaveTdv)
/* 013 Persister/TiffFilePersister.cs */
PLAIN_BOOL(VsiLoadTiff) PLAIN_BOOL(VsiSaveTiff)
/* 013 Persister/Vk3FilePersister.cs */
PLAIN_BOOL(VsiLoadVk3)
/* 013 Persister/Vk4FilePersister.cs */
PLAIN_BOOL(VsiLoadVk4)
/* 013 Persister/Vk6FilePersister.cs */
PLAIN_BOOL(VsiLoadVk6)
/* 013 Persister/VsiImagePersister.cs */
PLAIN_BOOL(VsiLoadExifDependentData)
/* 013 Persister/ZrpFilePersister.cs */
PLAIN_BOOL(VsiLoadZrp) PLAIN_VOID(VsiSetZrpFileLoaderPath)
/* 013 Profile/BearingAreaCurve.cs */
PLAIN_VOID(VsiMeasureBearingAreaCurve)
/* 013 Profile/HighPassProfileFilter.cs */
PLAIN_VOID(VsiFilterProfileHighPass)
/* 013 Profile/InclinationByLeastSquaresMethodProfileFilter.cs */
PLAIN_BOOL(VsiFilterProfileInclinationByLeastSquaresMethod)
/* 013 Profile/InclinationProfileFilter.cs */
PLAIN_BOOL(VsiFilterProfileInclination)
/* 013 Profile/InclinationRangeProfileFilter.cs */
PLAIN_BOOL(VsiFilterProfileInclinationRange)
/* 013 Profile/LowPassProfileFilter.cs */
PLAIN_VOID(VsiFilterProfileLowPass)
/* 013 Profile/MedianProfileFilter.cs */
PLAIN_VOID(VsiFilterProfileMedian)
/* 013 Profile/Profile.cs */
PLAIN_VOID(VsiCalcBearingAreaCurve)
PLAIN_VOID(VsiMeasureProfileRoughness)
PLAIN_VOID(VsiMeasureProfileRoughness2)
PLAIN_VOID(VsiMeasureProfileRoughness3)
PLAIN_INT(VsiMeasureProfileRoughnessRHSC)
PLAIN_VOID(VsiMeasureProfileRoughnessRPc)
PLAIN_VOID(VsiSetProfileFromSection)
PLAIN_VOID(VsiSetProfileFromSectionArray)
/* 013 Profile/SimpleMovingAverageProfileFilter.cs */
PLAIN_VOID(VsiFilterProfileSimpleMovingAverage)
/* 013 SeparateCircularFigure/SeparateCircularFigure.cs */
PLAIN_BOOL(VsiApproximateToPolygonCircularFigure)
PLAIN_INT(VsiDrawCircularFigure)
PLAIN_VOID(VsiExtractCenterOfCircularFigure)
PLAIN_VOID(VsiExtractEdgeOfCircularFigure)
PLAIN_NULL(VsiGetSeparateCircularFigureHandle)
PLAIN_BOOL(VsiOptimizeCircularFigure)
PLAIN_VOID(VsiReleaseSeparateCircularFigureHandle)
PLAIN_BOOL(VsiSeparateCircularFigure)
/* 013 SurfaceRoughness.cs */
PLAIN_VOID(VsiMeasureSurfaceRoughness)
/* 013 Vk3DependentData.cs */
PLAIN_NULL(VsiConvertToBrightnessImageDataFromVk3Data)
PLAIN_NULL(VsiConvertToHeightImageDataFromVk3Data)
PLAIN_VOID(VsiGetVk3DataRange)
PLAIN_VOID(VsiReleaseVk3DependentData)
/* 013 Vk6DependentData.cs */
PLAIN_VOID(VsiReleaseVk6DependentData)
/* 013 VsiDensityFeatures.cs */
PLAIN_BOOL(VsiGetDensityFeatures)
PLAIN_BOOL(VsiGetDensityFeaturesHLS)
PLAIN_BOOL(VsiGetDensityFeaturesOnMask)
PLAIN_BOOL(VsiGetDensityFeaturesOnMask2)
/* 013 VsiWindowScaling.cs */
PLAIN_VOID(VsiSetWindowScalingSetting)
/* 013 ZrpFileDependentData.cs */
PLAIN_VOID(VsiReleaseZrpDepndentData)
