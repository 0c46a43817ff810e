/*
 * Contract for the startup chain: Initialize prepares the application with a config and a factory,
 * the Create methods build the main controller, config, factory, profile config and 3D view
 * settings, and Uninitialize is the counterpart in which the option initializers save their
 * settings. Option initializers take another instance in their constructors and override these
 * same methods.
 */
using MiraTo.M3DApp;
using MiraTo.M3DApp.Common;
using MiraTo.M3DApp.DocumentCondition;
using MiraTo.M3DApp.M3DProperties;
using MiraTo.M3DApp.Special;
using MiraTo.M3DStandard.ProductInfo;

namespace MiraTo.M3DStandard
{
    internal interface IM3DInitializer
    {
        void Initialize(IM3DConfig m3dConfig, IM3DFactory factory);

        IStandardMainController CreateMainController(CommandLineArgs _args, IDocumentCondition _initDocViewCondition, ID3ViewCondition _initD3ViewCondition,
            ID2ViewCondition _initD2ViewCondition, IAvailableModeChecker _avilableModeChecker);

        IM3DConfig CreateM3DConfig(bool _browseOnly, bool _dataTransferOnly, bool _outputDataEnable,
            D3ViewConfig _d3ViewConfig, IProfileConfig _profileConfig, IFileLoadSetting _fileLoadSetting, string _applicationTitle, bool _winROOFisCloud);

        IM3DFactory CreateM3DFactory();

        IProfileConfig CreateProfileConfig();

        D3ViewConfig CreateD3ViewConfig();

        void Uninitialize();
    }
}
