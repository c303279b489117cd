#!/usr/bin/env bash
# 启动数据库，再在 Xvfb 下构建并运行全部测试。
set -eu
cd "$(dirname "$0")"
bash db/start.sh
xvfb-run -a dotnet test tests
